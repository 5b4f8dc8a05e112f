/*
 * Wraps the serif table loaded by the TableAccessor base. GetData turns an integer number into the
 * row's decimal-string key, builds a Data object the first time and keeps it in cache_. Unknown
 * numbers log an error each time and receive one fallback row that the first constructor builds
 * and all instances share. Data exposes the text, a trimmed pose code and a line type from E_TYPE.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Table : Accessor
/// </summary>
public class SerifTableAccessor : TableAccessor
{
    const string fileName_g = "serif";

	// 選択データ取得
    private Dictionary<int, SerifTableAccessor.Data> cache_;

	// セリフタイプ
	public enum E_TYPE
	{
		/// <summary>
		/// Values follow declaration order, normal 0, select_yes_no 1, select_high_low 2, and Type
		/// casts the stored integer to them.
		/// </summary>
		normal,
		select_yes_no,
		select_high_low,
	}

	public SerifTableAccessor() : base()
	{
        if ( UnDefineData_g == null )
        {
            UnDefineData_g = new SerifTableAccessor.Data();
            UnDefineData_g.Setup(SerifTableAccessor.Data.undefData_g);
        }
        cache_ = new Dictionary<int, SerifTableAccessor.Data>();
        Setup(fileName_g);
    }

	/// <summary>
	/// 指定IDのデータを取得
	/// </summary>
    public SerifTableAccessor.Data GetData(int no)
    {
        SerifTableAccessor.Data res;
        //すでにキャッシュに存在するか
        if ( cache_.ContainsKey(no) )
        {
            res = cache_[no];
        }
		//キャッシュになければキャッシュを生成
        else  if ( IsContainsKey(no) )
        {
            string noKey = no.ToString();
            res = new SerifTableAccessor.Data();
            res.Setup(CSVDictionary[noKey] as Dictionary<string,object>);
            cache_.Add( no, res );
        }
		else
        {
            res = UnDefineData_g;
            Debug.LogError("Not Found No : "  + no);
        }
        return (res);
    }
   
	/// <summary>
    /// 指定の戻り値を持ち合わせているか
    /// </summary>
    /// <param name="id">戻り値のid</param>
    /// <returns></returns>
    public bool IsContainsKey(int id)
    {
        return( CSVDictionary.ContainsKey(id.ToString()) );
    }

	~SerifTableAccessor()
	{
    }
   
	//未定義用データ
    static SerifTableAccessor.Data UnDefineData_g = null;

	/// <summary>
    /// セリフデータ
    /// </summary>
    public class Data : TableAccessor.LineData
    {
        public const string idKey_g = "id";
        public const string serifKey_g = "serif";
        public const string poseKey_g = "pose";
        public const string typeKey_g = "type";

        //CSVに定義されていないデータが要求された場合に返すデータ
        public static readonly Dictionary<string,object> undefData_g = new Dictionary<string,object>()
        {
            { idKey_g             , LineData.UnDefineCode },
            { serifKey_g          , "undefine" },
            { poseKey_g           , "undefine" },
            { typeKey_g     , E_TYPE.normal },
        };

        public Data() : base() {}

        public int Id
        {
            get { return( accessor_.GetInt(idKey_g) ); }
        }

        public string Serif
        {
            // The table holds line breaks as the two characters backslash and n, and each pair
            // becomes a real newline, so the cell text a\nb comes out as two lines.
            get { return( accessor_.GetString(serifKey_g).Replace("\\n", "\n") ); }
        }

        public string Pose
        {
            // Trimmed like PoseTableAccessor's no column, so the code can match a pose key
            // exactly.
            get { return( accessor_.GetString(poseKey_g).Trim() ); }
        }

		public E_TYPE Type
        {
            get { return( (E_TYPE)accessor_.GetInt(typeKey_g) ); }
        }
    }
}
