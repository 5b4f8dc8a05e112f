/*
 * Wraps the cond table loaded by the TableAccessor base, turning each requested integer ID into a
 * Data object that is built once from its row and then kept in cache_. Data.Setup also gathers the
 * numbered columns s1, s2, s3 and so on into SerifList, stopping at the first number with no
 * column. Unknown IDs log an error and receive one shared fallback row built by the first
 * constructor.
 */
using UnityEngine;
using System.Collections.Generic;

    /// <summary>
/// Table : Accessor
/// </summary>
public class CondTableAccessor : TableAccessor
{
    const string fileName_g = "cond";

	// 選択データ取得
    private Dictionary<int, CondTableAccessor.Data> cache_;

	public CondTableAccessor() : base()
	{
        if ( UnDefineData_g == null )
        {
            UnDefineData_g = new CondTableAccessor.Data();
            UnDefineData_g.Setup(CondTableAccessor.Data.undefData_g);
        }
        cache_ = new Dictionary<int, CondTableAccessor.Data>();
        Setup(fileName_g);
    }

	/// <summary>
	/// 指定IDのデータを取得
	/// </summary>
    public CondTableAccessor.Data GetData(int id)
    {
        CondTableAccessor.Data res;
        //すでにキャッシュに存在するか
        if ( cache_.ContainsKey(id) )
        {
            res = cache_[id];
        }
		//キャッシュになければキャッシュを生成
        else  if ( IsContainsKey(id) )
        {
            string idKey = id.ToString();
            res = new CondTableAccessor.Data();
            res.Setup(CSVDictionary[idKey] as Dictionary<string,object>);
            cache_.Add( id, res );
        }
		else
        {
            res = UnDefineData_g;
            Debug.LogError("Not Found No : "  + id);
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

	~CondTableAccessor()
	{
    }
   
	//未定義用データ
    static CondTableAccessor.Data UnDefineData_g = null;

	/// <summary>
    /// 条件データ
    /// </summary>
    public class Data : TableAccessor.LineData
    {
        /// <summary>
        /// serifArrayKey_g is a format pattern; the fallback row stores the pattern itself as its
        /// key, so that row has no s1 column.
        /// </summary>
        public const string idKey_g = "id";
        public const string serifArrayKey_g = "s{0}";

        //CSVに定義されていないデータが要求された場合に返すデータ
        public static readonly Dictionary<string,object> undefData_g = new Dictionary<string,object>()
        {
            { idKey_g             , LineData.UnDefineCode },
            { serifArrayKey_g     , -1 }
        };

        List<int> serif_list_;

        public Data() : base()
        {
            serif_list_ = new List<int>();
        }

        public int Id
        {
            get { return( accessor_.GetInt(idKey_g) ); }
        }

        public List<int> SerifList
        {
            get { return( serif_list_ ); }
        }

        public override void Setup(object dat)
        {
            base.Setup(dat);
            // The list is filled only while empty, so calling Setup again on the same object keeps
            // the first list.
            if ( serif_list_.Count == 0 )
            {
                int serif_no = 1;
                for( ; ; )
                {
                    // Numbering starts at 1: a row with s1 = "12", s2 empty and no s3 yields [12,
                    // 0]; an empty cell is kept as 0 so later entries keep their positions.
                    string key = string.Format( serifArrayKey_g, serif_no );
                    if ( accessor_.HasKey(key) )
                    {
                        if ( accessor_.GetString(key).Length > 0 )
                        {
                            serif_list_.Add(accessor_.GetInt(key));
                        }
                        else
                        {
                            serif_list_.Add(0);
                        }
                    }
                    else
                    {
                        break;
                    }
                    ++serif_no;
                }
            }
        }

    }
}
