/*
 * Represents one account row from the Account table and keeps it in step with the database. An
 * account is filled either from a DataRow through LoadData or by re-querying its own ID through
 * Reload. Save writes every field back, creating a row when the ID is not yet positive and
 * modifying it otherwise, and keeps the ID the write returns. UpdateBalance recomputes the balance
 * from the Transaction table and saves only on a change. DoPassAction reloads the account when it
 * is itself acted on or when any rename occurs.
 */
using System;
using System.Windows.Forms;
using System.Data;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	/// <summary>
	/// A data class containing information about an account.
	/// </summary>
	public class AccountData : PremisesData
	{
		#region Data

		/// <summary>
		/// The account type.
		/// </summary>
		public AccountType Type = AccountType.Asset;
		/// <summary>
		/// The account's special type.
		/// </summary>
		public SpecialAccountType SpecialType;
		/// <summary>
		/// The current balance of the account.
		/// </summary>
		public double Balance;

		/// <summary>
		/// Retrieves a given field in string form.
		/// </summary>
		protected override string DoGetParam(string ParamName)
		{
			if (ParamName == "Type")
				return Type.ToString();
			else if (ParamName == "SpecialType")
				return SpecialType.ToString();
			else if (ParamName == "Balance")
				return Balance.ToString();
			// Field names not matched above fall through to this placeholder text rather than
			// raising an exception.
			return "(unknown field)";
		}

		/// <summary>
		/// Adds the fields for this data structure to the field list.
		/// </summary>
		protected override void BuildParamList()
		{
			AddParam("Type");
			AddParam("SpecialType");
		}

		#endregion

		#region Construction

		/// <summary>
		/// Initialises the AccountData object (to be populated later).
		/// </summary>
		public AccountData() { }
		/// <summary>
		/// Initialises an AccountData object with a given ID.
		/// </summary>
		public AccountData(int ID)
		{
			this.ID = ID;
		}
		/// <summary>
		/// Initialises an AccountData object by inferring display details from a given data row.
		/// </summary>
		public AccountData(DataRow row)
		{
			LoadData(row);
		}

		/// <summary>
		/// Loads data by querying the database with the given ID
		/// </summary>
		public void Reload()
		{
			DataSet ds = CWDatabase.GetDataSet("SELECT * FROM Account " +
				"WHERE AccountID = " + ID.ToString());
			// If the query returns no data set, or no row has this ID, the account keeps its
			// current field values.
			if (ds == null)
				return;
			if (ds.Tables[0].Rows.Count == 0)
				return;

			LoadData(ds.Tables[0].Rows[0]);
		}

		/// <summary>
		/// Loads data from a given data row.
		/// </summary>
		public void LoadData(DataRow row)
		{
			ID = CWDatabase.GetInt(row, "AccountID");
			Name = CWDatabase.GetString(row, "AccountName");
			Balance = CWDatabase.GetDouble(row, "Balance");

			// Any exception while reading the two type columns is swallowed, leaving Type and
			// SpecialType at their previous values, while ID, Name and Balance read above are
			// already updated.
			try
			{
				Type = (AccountType)CWDatabase.GetInt(row, "AccountType");
				SpecialType = (SpecialAccountType)CWDatabase.GetInt(row, "SpecialAccountType");
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region Operations

		/// <summary>
		/// Saves any unsaved changes in the account to the database.
		/// </summary>
		public override void Save(string ActionData)
		{
			// An ID of zero or less marks an account that was never saved, so the write is a
			// create; the ID returned by Execute is kept so the next Save becomes a modify.
			CWTabDropTreeDataActionType Action = CWTabDropTreeDataActionType.Create;
			if (ID > 0)
				Action = CWTabDropTreeDataActionType.Modify;

			CWTabDropTreeDataSaveInfo DBHelper = new CWTabDropTreeDataSaveInfo("Account", "AccountID", ID);
			DBHelper.AddField("AccountName", Name);
			DBHelper.AddField("AccountType", (int)Type);
			DBHelper.AddField("SpecialAccountType", (int)SpecialType);
			DBHelper.AddField("Balance", Balance);

			ID = DBHelper.Execute();

			// A null ActionData saves the row without calling DoAction.
			if (ActionData != null)
				DoAction(Action, ActionData);
		}

		/// <summary>
		/// Returns data for a sort string to use when comparing PremisesData objects.
		/// </summary>
		public override string ToSortString()
		{
			return Name;
		}

		/// <summary>
		/// Called when action is performed on a linked data object.
		/// </summary>
		protected override void DoPassAction(CWTabDropTreeData Item,
			CWTabDropTreeDataActionType Action, object Data)
		{
			if (Item == this || Action == CWTabDropTreeDataActionType.Rename)
				Reload();
		}
		/// <summary>
		/// Deletes this AccountData object from a given owner collection and from the database.
		/// </summary>
		public void Delete(AccountDataCollection owner)
		{
			CWDatabase.ExecuteQuery("DELETE * FROM Account WHERE AccountID = " + ID.ToString());
			owner.Remove(this);
			DoAction(CWTabDropTreeDataActionType.Delete, "Deleted");
		}

		/// <summary>
		/// Causes the account to retabulate its balance and update it accordingly.
		/// </summary>
		public void UpdateBalance()
		{
			string SQL = "SELECT SUM(Amount) FROM Transaction " + "WHERE AccountID = " + ID.ToString();
			double ActualBalance = CWDatabase.GetSingleDouble(SQL);
			// The account saves only when the sum differs. For example, a stored balance of 100
			// with transactions summing to 120 becomes 120 and is saved with action data
			// "Balance".
			if (ActualBalance != this.Balance)
			{
				Balance = ActualBalance;
				Save("Balance");
			}
		}

		#endregion
	}
}
