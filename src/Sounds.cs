/*
 * Manages the game's audio through static AudioSource fields: it attaches effect sources to a
 * scene object named "Sound FX" and drives the track on an object named "Music". The "SoundFX"
 * preference decides whether LevelInit and MainMenuInit create the effects, while the "SoundPool"
 * preference (1 on, 0 off) decides whether the music plays. Each path copies its on/off state into
 * Properties.hasSoundFX or Properties.hasSound. MuteMusic and UnMuteMusic store the new setting
 * first and then apply it, either to the Music field or, when that is unset, through
 * initSoundPool.
 */
using UnityEngine;

public static class Sounds
{
    #region Sounds List
    /// <summary>
    /// Each effect gets its own AudioSource on the "Sound FX" object. The fields are null until
    /// LevelInit or MainMenuInit creates them.
    /// </summary>
    public static AudioSource ClickSound;
    public static AudioSource ClickDeclinedSound;
    public static AudioSource TimeSound;
    public static AudioSource WinSound;
    public static AudioSource LoseSound;
    public static AudioSource ScoreCountSound;
    public static AudioSource Item1ShootSound;
    public static AudioSource Item2ShootSound;
    public static AudioSource Item3ShootSound;
    public static AudioSource Item4ShootSound;
    public static AudioSource Item5ShootSound;
    public static AudioSource Item6ShootSound;
    public static AudioSource Item7ShootSound;
    public static AudioSource Item8ShootSound;
    public static AudioSource ItemReloadSound;
    public static AudioSource ItemEmptyShootSound;
    public static AudioSource TargetShootSound;
    public static AudioSource ConcreteShootSound;
    public static AudioSource SteelShotSound;
    #endregion

    /// <summary>
    /// Volumes are applied only when a source is first created; changing them later doesn't affect
    /// existing sources.
    /// </summary>
    public static float ClickVolume=0.5f;
    public static float TimeSoundVolume=0.5f;
    public static float WinSoundVolume=0.5f;
    public static float LoseSoundVolume=0.5f;
    public static float ClickDeclinedSoundVolume=0.5f;
    public static float ScoreCountSoundVolume=0.5f;
    public static float Item1ShootSoundVolume=0.5f;
    public static float Item2ShootSoundVolume=0.5f;
    public static float Item3ShootSoundVolume=0.5f;
    public static float Item4ShootSoundVolume=0.5f;
    public static float Item5ShootSoundVolume=0.5f;
    public static float Item6ShootSoundVolume=0.5f;
    public static float Item7ShootSoundVolume=0.5f;
    public static float Item8ShootSoundVolume=0.5f;
    public static float ItemReloadSoundVolume=0.5f;
    public static float ItemEmptyShootSoundVolume=0.5f;
    public static float TargetShootSoundVolume=0.5f;
    public static float ConcreteShootSoundVolume=0.5f;
    public static float SteelShotSoundVolume=0.5f;

    public static GameObject Music;

    #region [__ HELPER FUNCTIONS __]

    /// <summary>
    /// Creates the source only when the field tests false. A source destroyed along with an earlier
    /// scene also tests false under Unity's object comparison, so it is rebuilt on the current
    /// Sound FX object, and repeated calls within one scene add no duplicates.
    /// </summary>
    private static void initialSound(string soundName,float volume,ref GameObject soundFX,ref AudioSource sound,bool loop=false)
        {
            if (!sound)
            {
                sound=soundFX.AddComponent<AudioSource>();
                sound.clip=(AudioClip)Resources.Load(soundName);
                sound.loop=loop;
                sound.volume=volume;
            }
        }

        /// <summary>
        /// Sets up the full set of effects for a level scene. A "Sound FX" object must exist in the
        /// scene when the setting is on.
        /// </summary>
        public static void LevelInit()
        {
            if (PlayerPrefs.GetInt("SoundFX") == 1)
            {
                Properties.hasSoundFX=true;
                GameObject sound_fx=GameObject.Find("Sound FX");

                initialSound    (
                                    "Sounds/click",
                                    ClickVolume,
                                    ref sound_fx,ref ClickSound
                                );
                initialSound    (
                                    "Sounds/time",
                                    TimeSoundVolume,
                                    ref sound_fx,ref TimeSound
                                );
                // The only effect created with looping enabled, so it keeps playing until stopped.
                initialSound(       "Sounds/score_count",
                                    ScoreCountSoundVolume,
                                    ref sound_fx,ref ScoreCountSound,true
                            );
                
                initialSound(       "Sounds/lose",
                                    LoseSoundVolume,
                                    ref sound_fx,ref LoseSound
                            );
                
                initialSound(       "Sounds/win",
                                    WinSoundVolume,
                                    ref sound_fx,ref WinSound
                            );
                
                initialSound(       "Sounds/item_1_shoot",
                                    Item1ShootSoundVolume,
                                    ref sound_fx,ref Item1ShootSound
                            );
                
                initialSound(       "Sounds/item_2_shoot",
                                    Item2ShootSoundVolume,
                                    ref sound_fx,ref Item2ShootSound
                            );
                
                initialSound(       "Sounds/item_3_shoot",
                                    Item3ShootSoundVolume,
                                    ref sound_fx,ref Item3ShootSound
                            );
                
                initialSound(       "Sounds/item_4_shoot",
                                    Item4ShootSoundVolume,
                                    ref sound_fx,ref Item4ShootSound
                            );
                
                initialSound(       "Sounds/item_5_shoot",
                                    Item5ShootSoundVolume,
                                    ref sound_fx,ref Item5ShootSound
                            );
                
                initialSound(       "Sounds/item_6_shoot",
                                    Item6ShootSoundVolume,
                                    ref sound_fx,ref Item6ShootSound
                            );
                
                initialSound(       "Sounds/item_7_shoot",
                                    Item7ShootSoundVolume,
                                    ref sound_fx,ref Item7ShootSound
                            );
                
                initialSound(       "Sounds/item_8_shoot",
                                    Item8ShootSoundVolume,
                                    ref sound_fx,ref Item8ShootSound
                            );
                
                initialSound(       "Sounds/item_reload",
                                    ItemReloadSoundVolume,
                                    ref sound_fx,ref ItemReloadSound
                            );
                
                initialSound(       "Sounds/item_empty_shoot",
                                    ItemEmptyShootSoundVolume,
                                    ref sound_fx,ref ItemEmptyShootSound
                            );
                
                initialSound(       "Sounds/target_shot_sound",
                                    TargetShootSoundVolume,
                                    ref sound_fx,ref TargetShootSound
                            );
                
                initialSound(       "Sounds/concrete_shot_sound",
                                    ConcreteShootSoundVolume,
                                    ref sound_fx,ref ConcreteShootSound
                            );
                
                initialSound(       "Sounds/steel_shot_sound",
                                    SteelShotSoundVolume,
                                    ref sound_fx,ref SteelShotSound
                            );
			}
            else
            {
                Properties.hasSoundFX = false;
            }
        }
    
        /// <summary>
        /// Applies the stored music setting to the scene's "Music" object, which must exist.
        /// </summary>
        public static void initSoundPool()
        {
            GameObject music=GameObject.Find("Music");
            

            // A missing key reads as 0, so the music stays muted until UnMuteMusic stores 1.
            if (PlayerPrefs.GetInt("SoundPool")==1)
            {
                Properties.hasSound=true;
                // Play is called only when the track is idle, so re-running this on a scene change
                // doesn't restart music that is already playing.
                if (!music.GetComponent<AudioSource>().isPlaying) {
					music.GetComponent<AudioSource>().Play();
					music.GetComponent<AudioSource>().mute=false;
				}
            }else if (PlayerPrefs.GetInt("SoundPool")==0)
            {
                Properties.hasSound=false;
                music.GetComponent<AudioSource>().mute=true;
				music.GetComponent<AudioSource>().Stop();
            }
        }

        /// <summary>
        /// Saves the off setting, then mutes the Music field's source directly. When that field is
        /// unset, initSoundPool mutes and stops the scene's Music object instead.
        /// </summary>
        public static void MuteMusic()
        {
            PlayerPrefs.SetInt("SoundPool", 0);
            PlayerPrefs.Save();
            Properties.hasSound = false;
            if (Music)
            {
                Music.GetComponent<AudioSource>().mute = true;
            }else
                initSoundPool();
        }

        /// <summary>
        /// Saves the on setting and unmutes. When the Music field is unset, initSoundPool starts
        /// the scene's Music object if it isn't already playing.
        /// </summary>
        public static void UnMuteMusic()
        {
            PlayerPrefs.SetInt("SoundPool",1);
            PlayerPrefs.Save();
            Properties.hasSound=true;
            if (Music) {
				Music.GetComponent<AudioSource>().mute=false;
			}else
                initSoundPool();
        }

        /// <summary>
        /// Sets up only the click effects a menu needs; the level effects are created later by
        /// LevelInit.
        /// </summary>
        public static void MainMenuInit()
        {
            if (PlayerPrefs.GetInt("SoundFX") == 1)
            {
                Properties.hasSoundFX=true;
                GameObject sound_fx=GameObject.Find("Sound FX");

                initialSound    (
                                    "Sounds/click",
                                    ClickVolume,
                                    ref sound_fx,ref ClickSound
                                );
                initialSound    (
                                    "Sounds/time",
                                    ClickDeclinedSoundVolume,
                                    ref sound_fx,ref ClickDeclinedSound
                                );
            }
			else
			{
                Properties.hasSoundFX = false;
			}
        }
        #endregion
    
}
