namespace Premises2009
{
	/// <summary>DiaryView types</summary>
	public enum DiaryViewType
	{
        /// <summary>Shows 1 day with full detail</summary>
        basic_1_day = 1,
        
        /// <summary>Shows 2 consecutive days with selected locations</summary>
        basic_2_days = 2,
		
        /// <summary>Shows 7 consecutive days with mini locations</summary>
        basic_7_days = 3,
	}
}
