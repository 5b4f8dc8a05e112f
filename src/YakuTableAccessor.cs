/*
 * Gives cached access to the yaku table loaded by the TableAccessor base, where each row describes
 * one hand: its name, priority, points and the flags and counts of its shape. GetData converts a
 * code into the decimal-string key of CSVDictionary and builds a Data object once per found code
 * in cache_. It memoises the last result in currentKey_ and currentData_, so repeated calls with
 * the same code return at once. Unknown codes log an error and get one static fallback row built
 * by the first constructor; the Dictionary property hands out the loaded rows directly.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Table : Accessor
/// </summary>
public class YakuTableAccessor : TableAccessor
{
    const string fileName_g = "yaku";

    /// <summary>
    /// Codes run from 1 for ROYAL_STRAIGHT_FLUSH to 10 for HIGHT_PAIR, and NUM is 11, one past the
    /// last.
    /// </summary>
    public enum E_YAKU {
        ROYAL_STRAIGHT_FLUSH = 1,
        FIVE_CARD = 2,
        STRAIGHT_FLUSH = 3,
        FOUR_CARD = 4,
        FULL_HOUSE = 5,
        FLUSH = 6,
        STRAIGHT = 7,
        THREE_CARD = 8,
        TWO_PAIR = 9,
        HIGHT_PAIR = 10,

        NUM = 11,
    };

	// 選択データ取得
    private int currentKey_;
    private YakuTableAccessor.Data currentData_;
    private Dictionary<int, YakuTableAccessor.Data> cache_;

	public YakuTableAccessor() : base()
	{
        if ( UnDefineData_g == null )
        {
            UnDefineData_g = new YakuTableAccessor.Data();
            UnDefineData_g.Setup(YakuTableAccessor.Data.undefData_g);
        }
        // Starting the memo at the undefined code means a first GetData with that code returns the
        // fallback row without a lookup or a log.
        currentKey_ = TableAccessor.LineData.UnDefineCode;
        currentData_ = UnDefineData_g;
        cache_ = new Dictionary<int, YakuTableAccessor.Data>();
        Setup(fileName_g);
    }

    public YakuTableAccessor.Data GetData(int code)
    {
        // A hit on currentKey_ skips both the cache and the table; otherwise the cache is tried
        // before a new Data is built.
        if ( currentKey_ != code )
        {
            //すでにキャッシュに存在するか
            if ( cache_.ContainsKey(code) )
            {
                currentData_ = cache_[code];
                currentKey_ = code;
                return(currentData_);
            }
			//キャッシュになければキャッシュを生成
            if ( IsContainsKey(code) )
            {
                string idKey = code.ToString();
                currentData_ = new YakuTableAccessor.Data();
                currentData_.Setup(CSVDictionary[idKey] as Dictionary<string,object>);
                currentKey_ = code;
                cache_.Add( code, currentData_ );
            }
            else
            {
                currentData_ = UnDefineData_g;
                // The memo is reset on a miss, so each later request for an unknown code logs
                // again.
                currentKey_ = TableAccessor.LineData.UnDefineCode;
                Debug.LogError("Not Found Id : "  + code);
            }
        }
        return (currentData_);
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

    /// <summary>
    /// Exposes the table as loaded, keyed by the decimal text of each id, so callers can walk every
    /// hand without going through GetData.
    /// </summary>
    public Dictionary<string, object> Dictionary {
        get { return ( CSVDictionary ); }
    }

	~YakuTableAccessor()
	{
    }
   
	//未定義用データ
    static YakuTableAccessor.Data UnDefineData_g = null;

	/// <summary>
    /// 役データ
    /// </summary>
    public class Data : TableAccessor.LineData
    {
        public const string idKey_g = "id";
        public const string yakuKey_g = "yaku";
        public const string prioKey_g = "prio";
        public const string pointKey_g = "point";
        public const string royalKey_g = "royal";
        public const string straightKey_g = "straight";
        public const string flushKey_g = "flush";
        public const string numberOfPairKey_g = "npair";
        public const string numberOfKindKey_g = "nkind";
        public const string expKey_g = "exp";

        //CSVに定義されていないデータが要求された場合に返すデータ
        public static readonly Dictionary<string,object> undefData_g = new Dictionary<string,object>()
        {
            { idKey_g             , LineData.UnDefineCode },
            { yakuKey_g           , "Undefine" },
            { prioKey_g        , -1 },
            { pointKey_g       , 0 },
            { royalKey_g      , false     },
            { straightKey_g      , false     },
            { flushKey_g        , false     },
            { numberOfPairKey_g    , 0           },
            { numberOfKindKey_g      , 0       },
            { expKey_g      , 0       }
        };

        public Data() : base() {}

        public int Id
        {
            get { return( accessor_.GetInt(idKey_g) ); }
        }

        public string Yaku
        {
            get { return( accessor_.GetString(yakuKey_g) ); }
        }
        
        public int Prio
        {
            get { return( accessor_.GetInt(prioKey_g) ); }
        }

        public int Point
        {
            get { return( accessor_.GetInt(pointKey_g) ); }
        }

        public bool IsRoyal
        {
            // Flag columns count as true for any nonzero integer, so 1 and 2 both read as set.
            get { return( accessor_.GetInt(royalKey_g) == 0 ? false : true ); }
        }

        public bool IsStraight
        {
            get { return( accessor_.GetInt(straightKey_g) == 0 ? false : true ); }
        }

        public bool IsFlush
        {
            get { return( accessor_.GetInt(flushKey_g) == 0 ? false : true ); }
        }
        
        public int NumberOfPair
        {
            get { return( accessor_.GetInt(numberOfPairKey_g) ); }
        }

        public int NumberOfKind
        {
            get { return( accessor_.GetInt(numberOfKindKey_g) ); }
        }

        public int Exp
        {
            get { return( accessor_.GetInt(expKey_g) ); }
        }

    }
}
