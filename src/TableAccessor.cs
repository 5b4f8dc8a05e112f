/*
 * Loads a CSV text asset from the table folder and passes it once to the base class Init. Repeated
 * Setup calls are ignored. LineData wraps one parsed row as a string-keyed dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableAccessor : CsvToDictionary{
	private const string tableFolder_g = "table/";

	public TableAccessor() {
		IsSetup = false;
	}

	public void Setup(string fileName) {
		if(IsSetup == false) { 
			Init(LoadTable(fileName));
			IsSetup = true;
		}
	}

	public bool IsSetup {
		get;private set;
	}

	~TableAccessor() {
	}
	
	protected static string LoadTable(string tableName) {
		// For example, a table name of "yaku" is loaded from "table/yaku".
		return Loader.LoadText(tableFolder_g + tableName).text;
	}

    public class LineData
    {
		protected DictionaryAccessor accessor_;
        public LineData()
		{
			accessor_ = new DictionaryAccessor();
		}

        public virtual void Setup(object dat)
		{
			// The cast throws if dat is not a Dictionary<string, object>.
			accessor_.Dictionary = (Dictionary<string, object>)dat;
		}

		public static int UnDefineCode { get{ return int.MaxValue; } }
    }
}
