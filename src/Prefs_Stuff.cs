/*
 * Runs the title and options menus, scene switching and saved settings. Start publishes this
 * instance in main_me, selects the first menu button, loads the config from PlayerPrefs and fills
 * the best-time texts. The static toggles then work through main_me. Settings are written back
 * when the options close. Volumes are stored shifted by one, so a stored zero means "never saved".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Prefs_Stuff : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start. Toggle_Language, Toggle_HardMode and Update_Hm_Text read it, so they need
    /// a started Prefs_Stuff in the scene.
    /// </summary>
    public static Prefs_Stuff main_me;

    public static byte prefs_language;
    public GameObject optionsMenu; //Opções
    public GameObject menuFirst; //Siri
    public GameObject optionsFirst; //botao de voltar(padrão)
    public GameObject optionsExitTo; //Botão selecionado ao fechar as opções
    public Slider config_master_vol;
    public Slider config_music_vol;
    public string[] chng_lang_texts;
    public Text change_lang_text;
    public Text change_hm_text;

    /// <summary>
    /// Captured in Start before the first Update_Hm_Text call, so that turning hard mode off can
    /// restore the text's own colour.
    /// </summary>
    Color hm_text_og_color;

    public AudioSource SFX_sound;
    public AudioSource music_player;
    public TextMesh lowest_time_text;
    public TextMesh lowest_timeHM_text;

    void Start()
    {
        main_me = this;

        if (EventSystem.current != null && menuFirst != null)
        {
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(menuFirst); //Os menus usam bastante do Unity EventSystem pra selecionar os botões
        }

        Load_Config();

        // GetFloat gives 0 for a missing key, so a time that was never set is shown as
        // FishSub.GetPlayTime(0).
        if (lowest_time_text != null) lowest_time_text.text = FishSub.GetPlayTime(PlayerPrefs.GetFloat("Lowest_Time"));
        if (lowest_timeHM_text != null) lowest_timeHM_text.text = FishSub.GetPlayTime(PlayerPrefs.GetFloat("Lowest_TimeHM"));

        if(change_hm_text != null)
        {
            hm_text_og_color = change_hm_text.color;
            Update_Hm_Text();
        }
    }
    private void FixedUpdate()
    {
        // The player follows the static FishSub.Music_Volume every fixed step, so any change to
        // that value is heard without another call.
        if (music_player != null) music_player.volume = FishSub.Music_Volume;
    }


    #region Atalhos qe não len
    /// <summary>
    /// These methods assume this build order of scenes: 0 title, 1 intro, 2 game, 3 end screen, 4
    /// lose screen.
    /// </summary>
    public static void Scn_ToTitle() { SceneManager.LoadScene(0); }
    public void Scn_ToIntro() { SceneManager.LoadScene(1); }
    public static void Scn_ToGame() { SceneManager.LoadScene(2); }
    public static void Scn_ToEndScreen() { SceneManager.LoadScene(3); }
    public static void Scn_ToLoseScreen() { SceneManager.LoadScene(4); }
    public void Scn_Exit() { Application.Quit(); }
    #endregion


    public void OpenOptions()
    {
        optionsMenu.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(optionsFirst);
        Update_Lang_ChangeText();
    }

    public void CloseOptions()
    {
        optionsMenu.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(optionsExitTo);
        // Closing the options is where the language, hard mode and volume settings get saved.
        Save_Config();
    }

    // --SAVE Stuff--
    public void Save_Config()
    {
        PlayerPrefs.SetInt("Lang", prefs_language); //Salva
        PlayerPrefs.SetString("Hm", FishSub.Hard_Mode ? "y" : "n"); //Salva
        // The +1 keeps a real volume of 0 from being stored as 0. For example, volume 0 is saved
        // as 1 and Load_Config subtracts 1 to get 0 back.
        PlayerPrefs.SetFloat("Vol_Master", AudioListener.volume + 1);
        PlayerPrefs.SetFloat("Vol_Music", FishSub.Music_Volume + 1);
        PlayerPrefs.Save();
    }
    public static void Set_CanSkipText()
    {
        PlayerPrefs.SetString("Can_SkipIntro", "y");
        PlayerPrefs.Save();
    }
    public static void Toggle_CanSkipText()
    {
        // A missing key reads as an empty string, which is not "y", so the first toggle turns
        // skipping on.
        if(PlayerPrefs.GetString("Can_SkipIntro") == "y")
        {
            PlayerPrefs.SetString("Can_SkipIntro", "n");
            PlayerPrefs.Save();
        } else Set_CanSkipText();
    }
    // --Language change and update--
    public static void Toggle_Language() //Deciblau brasó
    { 
        // Cycles 0, 1, 0. The value indexes chng_lang_texts, so that array needs two entries.
        // Show_Panels treats 1 as Spanish.
        prefs_language++;
        if (prefs_language >= 2) prefs_language = 0;
        main_me.Update_Lang_ChangeText();
    }




    // --DiffS--
    public static void Toggle_HardMode() //Deciblau brasó
    { 
        FishSub.Hard_Mode = !FishSub.Hard_Mode;
        Update_Hm_Text();
    }
    /// <summary>
    /// Goes through main_me.change_hm_text, so it relies on main_me being set and that Text being
    /// assigned.
    /// </summary>
    static void Update_Hm_Text()
    {
        if(FishSub.Hard_Mode) main_me.change_hm_text.color = Color.red;
        else main_me.change_hm_text.color = main_me.hm_text_og_color;
    }



    // Coisinhas ti ti ti di ai tchau 3D. O trabaloh... é o trabaloooohh.....
    public void Update_Lang_ChangeText()
    {
        if (change_lang_text != null) change_lang_text.text = chng_lang_texts[prefs_language];
    }
    public void Play_Menu_Sound()
    {
        SFX_sound.PlayOneShot(SFX_sound.clip);
    }
    // --Loading Config's--
    public void Load_Config()
    {
        // Anything other than "y" or "n", including an empty string for a missing key, is reset to
        // "n".
        if (PlayerPrefs.GetString("Hm") != "y" && PlayerPrefs.GetString("Hm") != "n") PlayerPrefs.SetString("Hm", "n");
        // A stored 0 means never saved, so it becomes 2. After the -1 below, that gives volume 1.
        if (PlayerPrefs.GetFloat("Vol_Master") == 0f) PlayerPrefs.SetFloat("Vol_Master", 2f); //Se for seu primeiro jogo, coloque no volume maximo
        if (PlayerPrefs.GetFloat("Vol_Music") == 0f) PlayerPrefs.SetFloat("Vol_Music", 2f); //Se for seu primeiro jogo, coloque no volume maximo
        PlayerPrefs.Save();

        // A missing key reads as 0, which selects English.
        prefs_language = (byte)PlayerPrefs.GetInt("Lang"); //Lê nas preferências qual idioma está salvado
        AudioListener.volume = PlayerPrefs.GetFloat("Vol_Master") - 1f;
        if (config_master_vol != null) config_master_vol.value = AudioListener.volume; //Atualiza na GUI
        FishSub.Music_Volume = PlayerPrefs.GetFloat("Vol_Music") - 1f;
        if (config_music_vol != null) config_music_vol.value = FishSub.Music_Volume; //Atualiza na GUI

        // Read only here, so the intro skip flag changes in Show_Panels only on the next
        // Load_Config.
        Show_Panels.Prefs_CanSkip_Diaglogue = PlayerPrefs.GetString("Can_SkipIntro") == "y"; //Lê nas preferências se pode pular o diaglógio de intro e aplica na variável

        FishSub.Hard_Mode = PlayerPrefs.GetString("Hm") == "y";
    }
}
