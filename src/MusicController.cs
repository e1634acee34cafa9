using UnityEngine;

/// <summary>
/// Sound effects, background music and vibration of the game; a component on the controller
/// object. All members are static. The music, sound and vibration settings are kept in PlayerPrefs
/// ("music", "sound", "vibration", 1 on and 0 off, default on), and nothing plays while its
/// setting is off.
/// </summary>
public class MusicController : MonoBehaviour
{
	public const string SOUND_PATH = "Sounds/";
	public const string MUSIC_PATH = "Musics/";

	/// <summary>
	/// Background tracks by index: 0 cover, 1 new game, 2 to 5 the main menu items (2 PVP, 3
	/// story, 4 game set, 5 decks), 6 to 8 the battles.
	/// </summary>
	public static readonly string[] BG_MUSICS = new string[] {
		"BGCover", "BGNewGame", "BGPvp", "BGStory", "BGGameSet", "BGDecks", "BGBattle1", "BGBattle2", "BGBattle3"
	};

	private static MusicController mInstance;

	private static int mMusic = 1;
	private static int mSound = 1;
	private static int mVibration = 1;

	// What plays: the engine has no audio output here, so the tracks and clips are only held.
	private static string mBgName;
	private static AudioClip mBgClip;
	private static string mSoundName;
	private static AudioClip mSoundClip;
	private static float mSoundVolume;
	private static int mVibrateCount;

	public static void Init(MusicController aController)
	{
		mInstance = aController;
		mMusic = PlayerPrefs.GetInt("music", 1);
		mSound = PlayerPrefs.GetInt("sound", 1);
		mVibration = PlayerPrefs.GetInt("vibration", 1);
		if (mMusic == 0)
		{
			mBgClip = null;
		}
	}

	/// <summary>
	/// Plays the named sound once, e.g. "SU3" or a card's "C/..." sound.
	/// </summary>
	public static void Play(string aName, float aVolume = 1.0f)
	{
		if (mSound == 0 || string.IsNullOrEmpty(aName))
		{
			return;
		}
		mSoundName = aName;
		mSoundClip = LoadClip(SOUND_PATH + aName);
		mSoundVolume = aVolume;
	}

	public static void PlayAudioBg(int aIndex)
	{
		if (aIndex < 0 || aIndex >= BG_MUSICS.Length)
		{
			return;
		}
		PlayAudioBg(BG_MUSICS[aIndex]);
	}

	/// <summary>
	/// Switches the background track. The same track keeps playing; with the music off the
	/// track is only remembered, for when the music is turned on again.
	/// </summary>
	public static void PlayAudioBg(string aName)
	{
		if (string.IsNullOrEmpty(aName))
		{
			return;
		}
		if (aName == mBgName)
		{
			return;
		}
		mBgName = aName;
		if (mMusic != 0)
		{
			mBgClip = LoadClip(MUSIC_PATH + aName);
		}
	}

	public static void PlayVibration()
	{
		if (mVibration == 0)
		{
			return;
		}
		mVibrateCount++;
	}

	public static void SetMusic(int aValue)
	{
		mMusic = aValue;
		PlayerPrefs.SetInt("music", aValue);
		PlayerPrefs.Save();
		if (mMusic == 0)
		{
			mBgClip = null;
		}
		else if (mBgClip == null && !string.IsNullOrEmpty(mBgName))
		{
			mBgClip = LoadClip(MUSIC_PATH + mBgName);
		}
	}

	public static void SetSound(int aValue)
	{
		mSound = aValue;
		PlayerPrefs.SetInt("sound", aValue);
		PlayerPrefs.Save();
		if (mSound == 0)
		{
			mSoundName = null;
			mSoundClip = null;
		}
	}

	public static void SetVibration(bool aValue)
	{
		mVibration = aValue ? 1 : 0;
		PlayerPrefs.SetInt("vibration", mVibration);
		PlayerPrefs.Save();
	}

	// Through the resource manager first, so that audio from the downloaded bundles is found too.
	private static AudioClip LoadClip(string aPath)
	{
		AudioClip clip = null;
		BaseGameEngine engine = BaseGameEngine.mController;
		if (engine != null && engine.resourceManager != null)
		{
			int state = 0;
			clip = engine.resourceManager.LoadAudio(aPath, ref state);
		}
		if (clip == null)
		{
			clip = Resources.Load<AudioClip>(aPath);
		}
		return clip;
	}
}
