/*
 * Checks whether a postcode string has a plausible format for a named country. CheckPostCode
 * compares the country name case-insensitively against a fixed list of names and aliases, then
 * passes the postcode to the matching static validator. Each validator builds an anchored Regex,
 * tests the whole string and returns whether it matched. An empty postcode, an empty country, or a
 * country not in the list gives true, so false comes back only for a listed country whose code
 * fails its pattern. The class keeps no state between calls.
 */
using System;
using System.Text.RegularExpressions;

namespace Premises2009
{

	/// <summary>String matching functions for various countries</summary>
	public class CWPostcodes
	{
		/// <summary>Returns true if the PostCode is valid for the Country</summary>
		/// <param name="PostCode">Postcode value</param>
		/// <param name="Country">Country value</param>
		/// <returns>true if can find a normal Postcode matching string for country</returns>
		public static bool CheckPostCode(String PostCode, String Country)
		{
			// special case - can't check if they haven't told us the country yet!

			if (PostCode == "" || Country == "")
                return true;
 
			// This code checks to make sure the user is entering a (U.K.) 
			// postcode that has a valid format for one of the following:
			// A9 9AA (incl. M25 2HP), A99 9AA (incl. M25 2HP), A9A 9AA, 
			// AA9 9AA, AA99 9AA, AA9A 9AA.    

			if (String.Compare(Country, "England", true) == 0)
				return IsValidUKPostcode(PostCode);
			// Scotland, Northern Ireland and Wales share England's test, so any code valid for one
			// of them is valid for all; the pattern does not tell the nations apart.
			if (String.Compare(Country, "Scotland", true) == 0)
				return IsValidUKPostcode(PostCode);
			if (String.Compare(Country, "Northern Ireland", true) == 0)
				return IsValidUKPostcode(PostCode);
			if (String.Compare(Country, "Wales", true) == 0)
				return IsValidUKPostcode(PostCode);

			// More UK aliases. Matching ignores case only, so 'uk' or 'great britain' is caught,
			// but 'U.K.', 'UK ' with a trailing space or 'Gt Britain' matches nothing and ends in
			// the unknown-country true at the bottom.
			if (String.Compare(Country, "United Kingdom", true) == 0)
				return IsValidUKPostcode(PostCode);
			if (String.Compare(Country, "UK", true) == 0)
				return IsValidUKPostcode(PostCode);
			if (String.Compare(Country, "Britain", true) == 0)
				return IsValidUKPostcode(PostCode);
			if (String.Compare(Country, "Great Britain", true) == 0)
				return IsValidUKPostcode(PostCode);
			if (String.Compare(Country, "GB", true) == 0)
				return IsValidUKPostcode(PostCode);

			// Four spellings of the United States all go to the ZIP test; a dotted 'U.S.A.' is not
			// among them and is accepted unchecked.
			if (String.Compare(Country, "US", true) == 0)
                return IsValidUSAPostcode(PostCode);
			if (String.Compare(Country, "USA", true) == 0)
                return IsValidUSAPostcode(PostCode);
			if (String.Compare(Country, "United States", true) == 0)
                return IsValidUSAPostcode(PostCode);
 			if (String.Compare(Country, "United States of America", true) == 0)
 				return IsValidUSAPostcode(PostCode);
            
            // From here on each country has its own validator. Each test compares the whole string
            // and no name appears twice, so reordering these blocks would not change any result.
            if (String.Compare(Country, "Algeria", true) == 0)
                return IsValidALGPostcode(PostCode);
                
            if (String.Compare(Country, "Andorra", true) == 0)
                return IsValidANDPostcode(PostCode);
                
            if (String.Compare(Country, "Argentina", true) == 0)
                return IsValidARGPostcode(PostCode);
                
            if (String.Compare(Country, "Australia", true) == 0)
                return IsValidAUSPostcode(PostCode);
                
            if (String.Compare(Country, "Azerbaijan", true) == 0)
                return IsValidAZPostcode(PostCode);
                
            if (String.Compare(Country, "Bahrain", true) == 0)
                return IsValidBAHPostcode(PostCode);
                
            if (String.Compare(Country, "Bangladesh", true) == 0)
                return IsValidBANPostcode(PostCode);
                
            if (String.Compare(Country, "Belarus", true) == 0)
                return IsValidBELPostcode(PostCode);
                
            if (String.Compare(Country, "Belgium", true) == 0)
                return IsValidBEPostcode(PostCode);
            
            if (String.Compare(Country, "Bermuda", true) == 0)
                return IsValidBERPostcode(PostCode);
                            
            if (String.Compare(Country, "Brazil", true) == 0)
                return IsValidBRPostcode(PostCode);
            
            if (String.Compare(Country, "Brunei", true) == 0)
                return IsValidBRUPostcode(PostCode);
                
            // Canada has only this one name, so 'CA' or 'Canada ' with a trailing space falls
            // through and is accepted unchecked.
            if (String.Compare(Country, "Canada", true) == 0)
                return IsValidCANPostcode(PostCode);
                
            if (String.Compare(Country, "Chile", true) == 0)
                return IsValidCHIPostcode(PostCode);
                
            // Switzerland is reached by its English name or by any of four other listed spellings,
            // and all of them share one four-digit test.
            if (String.Compare(Country, "Switzerland", true) == 0)
                return IsValidCHPostcode(PostCode);   
            if (String.Compare(Country, "Svizzera", true) == 0)
                return IsValidCHPostcode(PostCode);   
            if (String.Compare(Country, "Schweiz", true) == 0)
                return IsValidCHPostcode(PostCode);   
            if (String.Compare(Country, "Suisse", true) == 0)
                return IsValidCHPostcode(PostCode);   
            if (String.Compare(Country, "La Suisse", true) == 0)
                return IsValidCHPostcode(PostCode);   

			if (String.Compare(Country, "Croatia", true) == 0)
				return IsValidCROPostcode(PostCode);

			if (String.Compare(Country, "Cyprus", true) == 0)
				return IsValidCYPPostcode(PostCode);

			// Germany and Deutschland both use the five-digit test.
			if (String.Compare(Country, "Germany", true) == 0)
				return IsValidDEPostcode(PostCode);
			if (String.Compare(Country, "Deutschland", true) == 0)
				return IsValidDEPostcode(PostCode);
            
            // Both spellings are listed because the comparison folds case but does not treat ñ and
            // n as equal, so each spelling needs its own entry.
            if (String.Compare(Country, "Spain", true) == 0)
                return IsValidESPostcode(PostCode);   
            if (String.Compare(Country, "España", true) == 0)
                return IsValidESPostcode(PostCode);   
            if (String.Compare(Country, "Espana", true) == 0)
                return IsValidESPostcode(PostCode);   

			if (String.Compare(Country, "Estonia", true) == 0)
				return IsValidESTPostcode(PostCode);

			if (String.Compare(Country, "Ethiopia", true) == 0)
				return IsValidETHPostcode(PostCode);
            
            if (String.Compare(Country, "Egypt", true) == 0)
                return IsValidEYGPostcode(PostCode);
            
			// Faroe Islands and Faroes both use the same FO-prefixed test.
			if (String.Compare(Country, "Faroe Islands", true) == 0)
				return IsValidFARPostcode(PostCode);
			if (String.Compare(Country, "Faroes", true) == 0)
				return IsValidFARPostcode(PostCode);
            
            // 'Polynesia' on its own is also routed to the French Polynesia test.
            if (String.Compare(Country, "French Polynesia", true) == 0)
                return IsValidFRPOLPostcode(PostCode);
            if (String.Compare(Country, "Polynesia", true) == 0)
                return IsValidFRPOLPostcode(PostCode);
            
            if (String.Compare(Country, "France", true) == 0)
                return IsValidFRPostcode(PostCode);   
            if (String.Compare(Country, "La France", true) == 0)
                return IsValidFRPostcode(PostCode);   

			if (String.Compare(Country, "Guadeloupe", true) == 0)
				return IsValidGUAPostcode(PostCode);
            
			// Guinea Bissau is compared on its full name, so the plain 'Guinea' check below cannot
			// catch it. A hyphenated 'Guinea-Bissau' matches neither name and is accepted
			// unchecked.
			if (String.Compare(Country, "Guinea Bissau", true) == 0)
				return IsValidGUBPostcode(PostCode);
			if (String.Compare(Country, "Guinea", true) == 0)
				return IsValidGUIPostcode(PostCode);

			if (String.Compare(Country, "India", true) == 0)
				return IsValidINDPostcode(PostCode);
            
            if (String.Compare(Country, "Italy", true) == 0)
                return IsValidITPostcode(PostCode);
                
			if (String.Compare(Country, "Latvia", true) == 0)
				return IsValidLATPostcode(PostCode);
            
			// Three names lead to the Netherlands test.
			if (String.Compare(Country, "Netherlands", true) == 0)
				return IsValidNLPostcode(PostCode);
			if (String.Compare(Country, "Nederlands", true) == 0)
				return IsValidNLPostcode(PostCode);
			if (String.Compare(Country, "Holland", true) == 0)
				return IsValidNLPostcode(PostCode);
            
			if (String.Compare(Country, "Portugal", true) == 0)
				return IsValidPORPostcode(PostCode);
            
			// Sweden and Sverige both use the same test.
			if (String.Compare(Country, "Sweden", true) == 0)
				return IsValidSEPostcode(PostCode);
            if (String.Compare(Country, "Sverige", true) == 0)
                return IsValidSEPostcode(PostCode);

			// unknown

			return true;
		}

		/// <summary>UK Postcode check</summary>
		/// <param name="PostCode">Postcode string</param>
		/// <returns>true if correct</returns>
		public static bool IsValidUKPostcode(String PostCode)
		{
			// http://en.wikipedia.org/wiki/Postcodes_in_the_United_Kingdom

			Regex inner = new Regex(@"^[A-Za-z]{1,2}[\d]{1,2}([A-Za-z])?\s?[\d][A-Za-z]{2}$");
			// This is the full-code pattern: one or two letters, one or two digits, an optional
			// letter, an optional single whitespace, then a digit and two letters. 'M25 2HP'
			// matches as M, 25, no letter, space, 2HP. 'SW1A 1AA' matches as SW, 1, A, space, 1AA.
			// 'M252HP' passes too, since the space is optional. Letters of either case are
			// accepted, and \d matches any Unicode decimal digit, as .NET does by default.
			if (inner.Match(PostCode).Success)
				return true;

			// If the full form fails, the outward part alone is accepted, so 'M25' or 'SW1A'
			// counts as valid. 'M25 2H' fails both patterns.
			Regex outer = new Regex(@"^[A-Za-z]{1,2}[\d]{1,2}([A-Za-z])?$");
			if (outer.Match(PostCode).Success)
				return true;

			// This line is reached only when neither pattern matches. Called directly with an
			// empty string, this method returns false, unlike CheckPostCode, which accepts empty
			// input before getting here.
			return false;	// not valid
		}
		/// <summary>Check USA Postcode</summary>
		/// <param name="PostCode">Postcode string</param>
		/// <returns>true if correct</returns>
		public static bool IsValidUSAPostcode(String PostCode)
		{
			// http://en.wikipedia.org/wiki/Zip_code

			Regex usa = new Regex(@"^\d{5}$|^\d{5}-\d{4}$");
			// The alternation is anchored on both sides, so only exactly five digits ('12345') or
			// five digits, a hyphen and four digits ('12345-6789') pass. '123456789' without the
			// hyphen fails, and so does '1234'.
			if (usa.Match(PostCode).Success)
                return true;

            return false;
		}
        /// <summary>Check Canada Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidCANPostcode(String PostCode)
        {
            // http://en.wikipedia.org/wiki/Canada_Post#Postal_code

            Regex usa = new Regex(@"^[a-zA-Z]\d[a-zA-Z] \d[a-zA-Z]\d$");
            // The pattern is letter, digit, letter, exactly one literal space, then digit, letter,
            // digit, in either case. 'K1A 0B1' and 'k1a 0b1' pass; 'K1A0B1' fails for want of the
            // space.
            if (usa.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Netherlands Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidNLPostcode(String PostCode)
        {
            // http://en.wikipedia.org/wiki/Postal_codes_in_the_Netherlands

            Regex netherlands = new Regex(@"^[0-9]{4}\s*[a-zA-Z]{2}$");
            // The pattern is four digits, any amount of whitespace including none, then two
            // letters of either case. '1234 AB', '1234AB' and '1234  ab' all pass; '123 AB' fails.
            if (netherlands.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Sweden Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidSEPostcode(String PostCode)
        {
            // http://en.wikipedia.org/wiki/Postal_codes_in_Sweden

            Regex netherlands = new Regex(@"^(s-|S-){0,1}[0-9]{3}\s?[0-9]{2}$");
            // The pattern is an optional 's-' or 'S-' prefix, three digits, an optional
            // whitespace, then two digits. 'S-123 45', '123 45' and '12345' pass; '1234 5' fails.
            if (netherlands.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Argentina Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidARGPostcode(String PostCode)
        {
            // The pattern is a letter, four digits and three letters, as in 'C1420ABC'. The first
            // branch takes uppercase codes and the second lowercase ones, so a code mixing the two
            // cases, such as 'C1420abc', matches neither.
            Regex netherlands = new Regex(@"^([A-HJ-TP-Z]{1}\d{4}[A-Z]{3}|[a-z]{1}\d{4}[a-hj-tp-z]{3})$");
            if (netherlands.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Brazil Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidBRPostcode(String PostCode)
        {
            // The pattern is five digits and three digits, with an optional hyphen between them:
            // '01310-100' and '01310100' both pass.
            Regex netherlands = new Regex(@"^[0-9]{5}-?[0-9]{3}$");
            if (netherlands.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check India Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidINDPostcode(String PostCode)
        {
            // The pattern is exactly six digits with a non-zero first digit: '110001' passes,
            // while '010001' and '11000' fail.
            Regex netherlands = new Regex(@"^[1-9][0-9][0-9][0-9][0-9][0-9]$");
            if (netherlands.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Switzerland Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidCHPostcode(String PostCode)
        {
            // The pattern is four digits with a first digit that is not zero: '8001' passes and
            // '0800' fails. Ethiopia, Belgium, Bangladesh and Guinea Bissau use the same shape.
            Regex netherlands = new Regex(@"^[1-9][0-9][0-9][0-9]$");
            if (netherlands.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Portugal Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidPORPostcode(String PostCode)
        {
            // The pattern is four digits starting non-zero, optionally followed by a hyphen and
            // three digits. '1000' and '1000-001' pass; '1000 001' with a space fails.
            Regex netherlands = new Regex(@"^[1-9]{1}[0-9]{3}(-[0-9]{3})?$");
            if (netherlands.Match(PostCode).Success)
                return true;

            return false;
        }

        /// <summary>Check Ethiopia Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidETHPostcode(String PostCode)
        {
            Regex Ethiopia = new Regex(@"^[1-9][0-9]{3}$");
            if (Ethiopia.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Latvia Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidLATPostcode(String PostCode)
        {
            // The 'LV-' prefix is required and must be uppercase: 'LV-1050' passes, while '1050'
            // and 'lv-1050' fail.
            Regex Latvia = new Regex(@"^(LV-)[0-9]{4}$");
            if (Latvia.Match(PostCode).Success)
                return true;

            return false;
        }
        /// <summary>Check Belgium Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidBEPostcode(String PostCode)
        {
            // http://en.wikipedia.org/wiki/Belgium#Postal_code

            Regex Belgium = new Regex(@"^[1-9]{1}[0-9]{3}$");
            if (Belgium.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Germany Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidDEPostcode(String PostCode)
        {
            // The pattern is five digits with leading zeros allowed, so '01067' passes. Algeria,
            // Egypt, Estonia and French Polynesia use the same five-digit pattern.
            Regex Belgium = new Regex(@"^[0-9]{5}$");
            if (Belgium.Match(PostCode).Success)
                return true;

            return false;
        }
        /// <summary>Check France Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidFRPostcode(String PostCode)
        {
            // http://en.wikipedia.org/wiki/France#Postal_code

            Regex France = new Regex(@"^(F-)?((2[A|B])|[0-9]{2})[0-9]{3}$");
            // The pattern is an optional 'F-' prefix, then either two digits or 2A/2B, then three
            // digits. '75001', 'F-75001' and '2A004' pass; 'f-75001' fails because the prefix is
            // case-sensitive.
            if (France.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Italy Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidITPostcode(String PostCode)
        {
            // The pattern is five digits with an optional 'V-' or 'I-' prefix: '00118', 'I-00118'
            // and 'V-00120' all pass.
            Regex Italy = new Regex(@"^(V-|I-)?[0-9]{5}$");
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        /// <summary>Check Spain Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidESPostcode(String PostCode)
        {
            // http://en.wikipedia.org/wiki/Spain#Postal_code

            Regex Italy = new Regex(@"^([1-9]{2}|[0-9][1-9]|[1-9][0-9])[0-9]{3}$");
            // Together the three alternatives allow any first two digits except '00', and the last
            // three digits are free. '28001' and '01001' pass; '00123' fails.
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        /// <summary>Check Australia Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidAUSPostcode(String PostCode)
        {
            // http://en.wikipedia.org/wiki/Postcodes_in_Australia

            Regex Italy = new Regex(@"^(((2|8|9)\d{2})|((02|08|09)\d{2})|([1-9]\d{3}))$");
            // Three forms are accepted: three digits starting 2, 8 or 9 ('800'), four digits
            // starting 02, 08 or 09 ('0800'), or four digits starting 1-9 ('2000'). '2000' first
            // fails the three-digit branch at the end anchor and then matches the last branch.
            // '0300' matches none of them.
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
            
        /// <summary>Check Algeria Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidALGPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Algeria#Postal_codes

            Regex Italy = new Regex(@"^[0-9]{5}$");
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Andorra Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidANDPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Andorra#Postal_codes

            Regex Italy = new Regex(@"^(([A-Z]{2}[0-9]{3})|([A-Z]{2}[\ ][0-9]{3}))$");
            // The pattern is two uppercase letters, an optional single space, then three digits.
            // 'AD500' and 'AD 500' pass; 'ad500' fails.
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Azerbaijan Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidAZPostcode(String PostCode)
        {
            // The pattern is 'AZ' in capitals, then any one optional character, then four digits,
            // so 'AZ1000', 'AZ 1000' and 'AZ-1000' all pass.
            Regex Italy = new Regex(@"^[A][Z](.?)[0-9]{4}$");
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Bahrain Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidBAHPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Bahrain#Post_code

            Regex Italy = new Regex(@"^([1][0-9]|[0-9])[1-9]{2}$");
            // The code has three or four digits whose last two are 1-9, and a four-digit code must
            // begin with 1. '317' passes through the single-digit branch and '1216' through the
            // '1x' branch; '320' fails on its zero.
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Bangladesh Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidBANPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Bangladesh#Postal_codes

            Regex Italy = new Regex(@"^[1-9][0-9]{3}$");
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Belarus Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidBELPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Belarus#Postal_Code

            Regex Italy = new Regex(@"^[0-9]{6}$");
            // The pattern is exactly six digits, with a leading zero allowed: '220050' passes.
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Bermuda Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidBERPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Bermuda#Postal_codes

            Regex Italy = new Regex(@"^([A-Z]{2}[\s]|[A-Z]{2})[\w]{2}$");
            // The pattern is two uppercase letters, an optional whitespace, then two word
            // characters (letters, digits or underscore). 'HM 12', 'HM12' and 'HMAB' all pass.
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Brunei Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidBRUPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Brunei#Postcodes

            Regex Italy = new Regex(@"^[B|K|T|P][A-Z][0-9]{4}$");
            // The pattern is a leading letter from the bracket class, an uppercase letter and four
            // digits, as in 'BS8811'. Lowercase codes fail.
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        /// <summary>Check Chile Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidCHIPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Chile#Postal_code

            Regex Italy = new Regex(@"^[0-9]{3}[-][0-9]{4}$");
            // The pattern is three digits, a required hyphen, then four digits: '832-0000' passes
            // and '8320000' fails.
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Croatia Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidCROPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Croatia#Postal_code

            Regex Italy = new Regex(@"^[H][R][\-][0-9]{5}$");
            // 'HR-' is required in uppercase before five digits: 'HR-10000' passes and a bare
            // '10000' fails.
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Cyprus Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidCYPPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Cyprus#Postal_codes

            Regex Italy = new Regex(@"^[0-9]{4}$");
            // The pattern is exactly four digits, including a leading zero, so '1010' and '0100'
            // both pass, unlike the four-digit tests that reject a leading zero.
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Egypt Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidEYGPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Egypt#Postal_codes

            Regex Italy = new Regex(@"^[0-9]{5}$");
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Estonia Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidESTPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Estonia#Postal_code

            Regex Italy = new Regex(@"^[0-9]{5}$");
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Faroe Island Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidFARPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Faroe_Islands#Postal_code

            Regex Italy = new Regex(@"^[F][O][\s]?[0-9]{3}$");
            // The pattern is 'FO' in capitals, an optional whitespace, then three digits: 'FO 100'
            // and 'FO100' both pass.
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check French Polynesia Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidFRPOLPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/French_Polynesia#Postal_codes

            Regex Italy = new Regex(@"^[0-9]{5}$");
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Guadeloupe Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidGUAPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Guadeloupe#Postal_code

            Regex Italy = new Regex(@"^[9][7|8][1|0][0-9]{2}$");
            // The pattern is five digits beginning with 9, then 7 or 8, then 1 or 0, then any two
            // digits: '97100' passes and '96100' fails.
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Guinea Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidGUIPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Guinea#Postal_codes

            Regex Italy = new Regex(@"^[0-4][0-9]{2}[\s][B][P][\s][0-9]{3}$");
            // The pattern is three digits starting 0-4, one whitespace, 'BP', one whitespace, then
            // three digits. '001 BP 123' passes; '001BP123' fails.
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
        
        /// <summary>Check Guinea Bissau Postcode</summary>
        /// <param name="PostCode">Postcode string</param>
        /// <returns>true if correct</returns>
        public static bool IsValidGUBPostcode(String PostCode)
        {
            //http://en.wikipedia.org/wiki/Guinea_Bissau#Postal_codes

            Regex Italy = new Regex(@"^[1-9][0-9]{3}$");
            if (Italy.Match(PostCode).Success)
                return true;

            return false;
        }
	}
}
