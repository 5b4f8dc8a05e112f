/*
 * Manages eight AudioSource channels on its own GameObject, playing clips by id, fading them out
 * and muting them all. Awake creates the channels; the derived AllSoundLoad fills the clip table,
 * and LoadSound then marks loading done. Init must size the table before SoundLoad fills entries,
 * since clips_ stays null until then. Channel 1 loops, and Play with a negative channel picks a
 * free channel other than it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// チャンネル(AudioSource)ごとの再生、フェードアウト、ミュート。
/// 読み込むサウンドは派生クラスが決める
/// </summary>
public abstract class SoundBase : MonoBehaviour
{
	const int channel_num_g = 8;
	const int loop_ch_g = 1;		// ループ再生するチャンネル(BGM)

	// 1 チャンネル分の AudioSource
	public class SoundResource
	{
		public SoundResource( AudioSource source ) { Source = source; }

		public AudioSource Source { get; private set; }

		public bool isPlaying { get { return Source.isPlaying; } }
	}

	// 全チャンネル
	public class SoundPlayer
	{
		SoundResource[] resources_;

		public SoundPlayer( GameObject owner, int count )
		{
			resources_ = new SoundResource[count];
			for ( int i = 0; i < count; i++ ) {
				resources_[i] = new SoundResource( owner.AddComponent<AudioSource>() );
			}
		}

		public SoundResource GetResource( int ch )
		{
			// An out-of-range channel gives null rather than throwing.
			return ( 0 <= ch && ch < resources_.Length ) ? resources_[ch] : null;
		}
	}

	// サウンド一覧( name,id )
	public class SoundCSVList : CsvToDictionary
	{
		public SoundCSVList( string csvText ) { Init( csvText ); }

		public Dictionary<string, object> Dict { get { return CSVDictionary; } }

		public int Id( string key )
		{
			// An unknown key throws KeyNotFoundException from the dictionary indexer.
			return new DictionaryAccessor( (Dictionary<string, object>)CSVDictionary[key] ).GetInt( "id" );
		}
	}

	protected SoundPlayer player_ = null;
	/// <summary>
	/// Holds 0 to 7 after Awake; FreeChannel and SetMute walk the channels in this order.
	/// </summary>
	protected int[] sound_ids_ = null;		// チャンネル番号の一覧
	protected SoundCSVList CSVList { get; private set; }

	AudioClip[] clips_ = null;
	Coroutine[] fades_ = null;
	bool b_loaded_ = false;

	void Awake()
	{
		player_ = new SoundPlayer( gameObject, channel_num_g );
		sound_ids_ = new int[channel_num_g];
		for ( int i = 0; i < channel_num_g; i++ ) {
			sound_ids_[i] = i;
		}
		fades_ = new Coroutine[channel_num_g];
	}

	public abstract string[] GetSoundFileList();

	protected abstract void AllSoundLoad();

	public void LoadSound()
	{
		AllSoundLoad();
		b_loaded_ = true;
	}

	public bool IsSoundLoaded()
	{
		return b_loaded_;
	}

	protected void CSVLoad( string path )
	{
		CSVList = new SoundCSVList( Loader.LoadText( path ).text );
	}

	protected void Init( int count )
	{
		clips_ = new AudioClip[count];
	}

	protected void SoundLoad( int id, string path, string key )
	{
		// id indexes the table that Init sized.
		clips_[id] = Loader.Load<AudioClip>( path );
	}

	// ch -1 : 空いている効果音チャンネル
	public void Play( int id, int ch )
	{
		if ( ch < 0 ) {
			ch = FreeChannel();
		}
		// A pending fade on this channel is cancelled so it cannot lower or stop the new clip.
		StopFade( ch );
		AudioSource source = player_.GetResource( ch ).Source;
		source.clip = clips_[id];
		// Only channel 1 loops; every other channel plays once.
		source.loop = ( ch == loop_ch_g );
		source.volume = 1.0f;
		source.Play();
	}

	// seconds 秒かけて音量を下げてから止める
	public void Stop( float seconds, int ch )
	{
		StopFade( ch );
		// The coroutine is kept so a later Play or Stop on the same channel can cancel it.
		fades_[ch] = StartCoroutine( FadeOut( player_.GetResource( ch ).Source, seconds ) );
	}

	public void MuteOn()
	{
		SetMute( true );
	}

	public void MuteOff()
	{
		SetMute( false );
	}

	void SetMute( bool b_mute )
	{
		foreach ( int ch in sound_ids_ ) {
			player_.GetResource( ch ).Source.mute = b_mute;
		}
	}

	// 空きが無ければ先頭の効果音チャンネルを使う
	int FreeChannel()
	{
		foreach ( int ch in sound_ids_ ) {
			if ( ch != loop_ch_g && !player_.GetResource( ch ).isPlaying ) {
				return ch;
			}
		}
		// When every other channel is busy, channel 0 is reused and its current sound is cut.
		return 0;
	}

	void StopFade( int ch )
	{
		if ( fades_[ch] != null ) {
			StopCoroutine( fades_[ch] );
			fades_[ch] = null;
		}
	}

	IEnumerator FadeOut( AudioSource source, float seconds )
	{
		float start_volume = source.volume;
		// Linear in elapsed Time.deltaTime: over 2 s from volume 1 it is about 0.5 at 1 s; seconds
		// 0 skips the loop and stops at once.
		for ( float t = 0.0f; t < seconds; t += Time.deltaTime ) {
			source.volume = start_volume * ( 1.0f - t / seconds );
			yield return null;
		}
		source.Stop();
		// Restores full volume for whatever plays on this channel next.
		source.volume = 1.0f;
	}
}
