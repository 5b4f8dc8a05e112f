/*
 * Loads the pose table through the TableAccessor base and, unlike the other table accessors here,
 * builds a Data object for every row at construction. It stores them in pose_list_ under the
 * trimmed text of their no column. GetData and IsContainsKey both look up that map, so poses are
 * found by code string rather than by numeric ID. A missing code logs an error and returns the
 * fallback row shared by all instances; GMViewChara checks codes with IsContainsKey and compares
 * the PoseType of two rows.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Table : Accessor
/// </summary>
public class PoseTableAccessor : TableAccessor
{
    const string fileName_g = "pose";

    Dictionary<string, PoseTableAccessor.Data> pose_list_;

	/// <summary>
    /// コンストラクタ
    /// </summary>
    public PoseTableAccessor() : base()
	{
        // 未定義用データ
        if ( UnDefineData_g == null )
        {
            UnDefineData_g = new PoseTableAccessor.Data();
            UnDefineData_g.Setup(PoseTableAccessor.Data.undefData_g);
        }
        // The loop below reads CSVDictionary, so it runs after Setup(fileName_g); two rows whose
        // no values trim to the same text make Dictionary.Add throw.
        Setup(fileName_g);
        // リスト生成
        pose_list_ = new Dictionary<string, Data>();
        foreach ( object dat in CSVDictionary.Values )
        {
            Data d = new Data();
            d.Setup(dat);
            pose_list_.Add( d.No, d );
        }
    }

    /// <summary>
    /// ポーズデータを取得
    /// </summary>
	/// <param name="pose"></param>
	/// <returns></returns>
    public Data GetData(string pose)
    {
        Data res;
        if ( IsContainsKey(pose) )
        {
            // The argument is matched exactly: stored codes are trimmed but the query is not, so a
            // code with a leading space misses.
            res = pose_list_[pose];
        }
		else
        {
            res = UnDefineData_g;
            Debug.LogError("Not Found No : "  + pose);
        }
        return (res);
    }

	/// <summary>
    /// 指定の戻り値を持ち合わせているか
    /// </summary>
    /// <param name="pose">戻り値のid</param>
    /// <returns></returns>
    public bool IsContainsKey(string pose)
    {
        return( pose_list_.ContainsKey( pose ) );
    }

	~PoseTableAccessor()
	{
    }

    //未定義用データ
    static PoseTableAccessor.Data UnDefineData_g = null;

	/// <summary>
    /// ポーズデータ
    /// </summary>
    public class Data : TableAccessor.LineData
    {
        public const string idKey_g = "id";
        public const string noKey_g = "no";
        public const string topKey_g= "top";
        public const string bottomKey_g = "bottom";
        public const string poseTypeKey_g = "pose_type";
        public const string txKey_g = "tx";
        public const string tyKey_g = "ty";
        public const string tzKey_g = "tz";
        public const string bxKey_g = "bx";
        public const string byKey_g = "by";
        public const string bzKey_g = "bz";

        //CSVに定義されていないデータが要求された場合に返すデータ
        public static readonly Dictionary<string,object> undefData_g = new Dictionary<string,object>()
        {
            { idKey_g         , LineData.UnDefineCode },
            { noKey_g         , "undefine" },
            { topKey_g        , "undefine" },
            { bottomKey_g     , "undefine" },
			{ poseTypeKey_g   , -1}, 
            { txKey_g         , 0 },
            { tyKey_g         , 0 },
            { tzKey_g         , 0 },
            { bxKey_g         , 0 },
            { byKey_g         , 0 },
            { bzKey_g         , 0 }
        };
       
        public Data() : base() {}

        public int Id
        {
            get { return( accessor_.GetInt(idKey_g) ); }
        }

        public string No
        {
            get { return( accessor_.GetString(noKey_g).Trim() ); }
        }

        public string Top
        {
            get { return( accessor_.GetString(topKey_g).Trim() ); }
        }

        public string Bottom
        {
            get { return( accessor_.GetString(bottomKey_g).Trim() ); }
        }

        /// <summary>
        /// GMViewChara uses this value to choose between a cross-fade (types differ) and a quick
        /// swap (types equal).
        /// </summary>
        public int PoseType
        {
            get { return( accessor_.GetInt(poseTypeKey_g)); }
        }

        public Vector3 OffsetTop
        {
            // Each component comes from GetInt, so both offset vectors hold whole numbers only.
            get { return( new Vector3(accessor_.GetInt(txKey_g), accessor_.GetInt(tyKey_g), accessor_.GetInt(tzKey_g))); }
        }

        public Vector3 OffsetBottom
        {
            get { return( new Vector3(accessor_.GetInt(bxKey_g), accessor_.GetInt(byKey_g), accessor_.GetInt(bzKey_g))); }
        }
    }
}
