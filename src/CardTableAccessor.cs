/*
 * Gives typed, cached access to the rows of the card table that the TableAccessor base loads from
 * the file named card, together with enums that number cards, ranks and suits. The constructor
 * builds one shared fallback row from Data.undefData_g and then loads the table. GetData turns a
 * card ID into the decimal-string key of CSVDictionary and wraps the row in a Data object once,
 * keeping it in cache_. It also remembers the last answer in currentKey_ and currentData_, so
 * repeated requests for the same card skip every lookup. Unknown IDs log an error and get the
 * fallback row.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Table : Accessor
/// </summary>
public class CardTableAccessor : TableAccessor
{
    const string fileName_g = "card";

    // カードID
    public enum ID
    {
        /// <summary>
        /// Each suit takes thirteen consecutive values, so a card's value is suit offset plus
        /// number: hearts start after the 13 spades, making H_05 = 13 + 5 = 18, and Start is an
        /// alias of S_01.
        /// </summary>
        None = 0,
        //------- SPADE -------
        Start = 1,
        S_01  = 1,
        S_02  = 2,
        S_03  = 3,
        S_04  = 4,
        S_05  = 5,
        S_06  = 6,
        S_07  = 7,
        S_08  = 8,
        S_09  = 9,
        S_10  = 10,
        S_11  = 11,
        S_12  = 12,
        S_13  = 13,
        //------ HEART ------
        H_01 = 14,
        H_02 = 15,
        H_03 = 16,
        H_04 = 17,
        H_05 = 18,
        H_06 = 19,
        H_07 = 20,
        H_08 = 21,
        H_09 = 22,
        H_10 = 23,
        H_11 = 24,
        H_12 = 25,
        H_13 = 26,
        //------ DIA ------
        D_01 = 27,
        D_02 = 28,
        D_03 = 29,
        D_04 = 30,
        D_05 = 31,
        D_06 = 32,
        D_07 = 33,
        D_08 = 34,
        D_09 = 35,
        D_10 = 36,
        D_11 = 37,
        D_12 = 38,
        D_13 = 39,
        //------ CLOVER ------
        C_01 = 40,
        C_02 = 41,
        C_03 = 42,
        C_04 = 43,
        C_05 = 44,
        C_06 = 45,
        C_07 = 46,
        C_08 = 47,
        C_09 = 48,
        C_10 = 49,
        C_11 = 50,
        C_12 = 51,
        C_13 = 52,
        //------ OTHER ------
        J_00 = 53,
        /// <summary>
        /// J_00 and Back lie outside the four suits, and Num is one past Back.
        /// </summary>
        Back = 54,
        Num = 55,
    };

    /// <summary>
    /// カードの強さ
    /// </summary>
    public enum E_RANK
    {
        None = -1,
        SR01 =  1,
        R02  =  2,
        R03  =  3,
        R04  =  4,
        R05  =  5,
        R06  =  6,
        R07  =  7,
        R08  =  8,
        R09  =  9,
        R10  = 10,
        R11  = 11,
        R12  = 12,
        R13  = 13,
        /// <summary>
        /// R01 is numbered 14, above R13, so comparing rank values puts it over every other
        /// numbered rank; J00 at 15 is higher still and Num follows at 16.
        /// </summary>
        R01  = 14,
        J00  = 15,
        Num
    };

    //マークの種類
    public enum E_SUIT
    {
        None = 0,
        /// <summary>
        /// Suit values follow the order of the ID blocks: Spade 1, Hart 2, Dia 3, Club 4, then
        /// Joker 5 and Num 6.
        /// </summary>
        Spade,
        Hart,
        Dia,
        Club,
        Joker,
        Num
    };

    // 選択データ取得
    private CardTableAccessor.ID currentKey_;
    /// <summary>
    /// currentKey_ and currentData_ form a one-entry memo of the last GetData result, while cache_
    /// holds every row built so far, keyed by the integer ID.
    /// </summary>
    private CardTableAccessor.Data currentData_;
    private Dictionary<int, CardTableAccessor.Data> cache_;

	public CardTableAccessor() : base()
	{
        // The fallback row is static, so only the first instance builds it and later instances
        // reuse the same object.
        if ( UnDefineData_g == null )
        {
            UnDefineData_g = new CardTableAccessor.Data();
            UnDefineData_g.Setup(CardTableAccessor.Data.undefData_g);
        }
        // Starting the memo at the undefined code means a first request for that very code returns
        // the fallback row without a lookup or a log.
        currentKey_ = (CardTableAccessor.ID)(TableAccessor.LineData.UnDefineCode);
        currentData_ = UnDefineData_g;
        cache_ = new Dictionary<int, CardTableAccessor.Data>();
        Setup(fileName_g);
    }

    public CardTableAccessor.Data GetData(CardTableAccessor.ID id)
    {
        // When id matches currentKey_ the memo is returned as is; otherwise the cache, then the
        // table, is tried, and each path updates the memo.
        if ( currentKey_ != id )
        {
            int key = (int)id;
            //すでにキャッシュに存在するか
            if ( cache_.ContainsKey(key) )
            {
                currentData_ = cache_[key];
                currentKey_ = id;
                return(currentData_);
            }
			//キャッシュになければキャッシュを生成
            if ( IsContainsKey(id) )
            {
                string idKey = key.ToString();
                currentData_ = new CardTableAccessor.Data();
                currentData_.Setup(CSVDictionary[idKey] as Dictionary<string,object>);
                currentKey_ = id;
                cache_.Add( key, currentData_ );
            }
            else
            {
                currentData_ = UnDefineData_g;
                // Resetting currentKey_ makes a later request for the same unknown ID take this
                // path again and log again instead of hitting the memo.
                currentKey_ = (CardTableAccessor.ID)(TableAccessor.LineData.UnDefineCode);
                Debug.LogError("Not Found Id : "  + (int)id);
            }
        }
        return (currentData_);
    }
   
	/// <summary>
    /// 指定の戻り値を持ち合わせているか
    /// </summary>
    /// <param name="id">戻り値のid</param>
    /// <returns></returns>
    public bool IsContainsKey(CardTableAccessor.ID id)
    {
        int key = (int)id;
        // Rows are keyed by the decimal text of the ID, so S_10 is looked up as "10".
        return( CSVDictionary.ContainsKey(key.ToString()) );
    }

	~CardTableAccessor()
	{
    }
   
	//未定義用データ
    static CardTableAccessor.Data UnDefineData_g = null;

	/// <summary>
    /// カードデータ
    /// </summary>
    public class Data : TableAccessor.LineData
    {
        /// <summary>
        /// Column names of the card table; each property below reads its row through accessor_ by
        /// one of these keys.
        /// </summary>
        public const string idKey_g = "id";
        public const string nameKey_g = "name";
        public const string numKey_g = "num";
        public const string suitKey_g = "suit";
        public const string rankKey_g = "rank";

        //CSVに定義されていないデータが要求された場合に返すデータ
        public static readonly Dictionary<string,object> undefData_g = new Dictionary<string,object>()
        {
            { idKey_g             , LineData.UnDefineCode },
            { nameKey_g           , "undefine" },
            { numKey_g        , -1 },
            { suitKey_g       , -1 },
            { rankKey_g       , -1 }
        };

        public Data() : base() {}

        public CardTableAccessor.ID Id
        {
            get { return (CardTableAccessor.ID)accessor_.GetInt(idKey_g); }
        }

        public string Name
        {
            get { return( accessor_.GetString(nameKey_g) ); }
        }

        public int Num
        {
            get { return( accessor_.GetInt(numKey_g) ); }
        }

        public CardTableAccessor.E_SUIT Suit
        {
            get { return( (CardTableAccessor.E_SUIT)accessor_.GetInt(suitKey_g) ); }
        }

        public CardTableAccessor.E_RANK Rank
        {
            // Suit and Rank are plain casts of the stored integers, so a stored -1 becomes
            // E_RANK.None for Rank.
            get { return( (CardTableAccessor.E_RANK)accessor_.GetInt(rankKey_g) ); }
        }
    }
}
