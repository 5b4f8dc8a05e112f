/*
 * Names the sound effects and music tracks in the Id enum and loads them through SoundBase from
 * the soundse CSV table, reading each file from the sound folder under its CSV key. AllSoundLoad
 * sizes the player by the table's row count before loading. GetSoundFileList builds a key array
 * once, placing each key at the index that CSVList.Id gives it.
 */
using UnityEngine;

public class SoundSe : SoundBase
{
    public const int bgm_ch_g = 1;

    string[] file_names_ = null;

    const string sound_csv_file_g = "table/soundse";
    const string sound_folder_g = "sound/";

    // Available IDs
    public enum Id
    {
        bet_button_down,
        bet_button_up,
        button_on_1,
        button_on_2,
        card_deal3,
        card_on,
        win1,
        win2,

        bgm_game,
        bgm_title,

        NUM,
        /// <summary>
        /// NONE shares the value of NUM, 10, one past the last sound.
        /// </summary>
        NONE = NUM,
    };

    //-----------------------------------------------------------

    public void Play( Id index )
    {
        base.Play( (int)index, -1 );
    }

    public void Play(Id index, int ch)
    {
        base.Play((int)index, ch );
    }

    public bool IsPlaying()
    {
        bool bIsPlaying = false;
        // Stops at the first channel in sound_ids_ whose resource is playing; a channel without a
        // resource counts as silent.
        foreach ( int ch in sound_ids_ )
        {
            SoundResource res = player_.GetResource(ch);
            if ( res != null && res.isPlaying )
            {
                bIsPlaying = true;
                break;
            }
        }
        return( bIsPlaying );
    }

    public override string[] GetSoundFileList()
    {
        if (file_names_ == null)
        {
            file_names_ = new string[CSVList.Dict.Count];
            foreach (string key in CSVList.Dict.Keys)
            {
                file_names_[CSVList.Id(key)] = key;
            }
        }
        return (file_names_);
    }

    /// <summary>
    /// すべて
    /// </summary>
    protected override void AllSoundLoad()
    {
        CSVLoad(sound_csv_file_g);
        Init(CSVList.Dict.Count);
        foreach (string key in CSVList.Dict.Keys)
        {
            SoundLoad(CSVList.Id(key),
                sound_folder_g + key, key);
        }
    }
}
