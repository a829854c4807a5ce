/*
 * Plays a story sequence of text captions over picture panels. A repeating invoke types the
 * current caption one letter every 0.06 s, waiting an extra tick after spaces and punctuation.
 * Submit either completes the caption or moves to the next one. When a listed progress index is
 * reached, a two-second fade swaps the panel sprite. After the last caption, or after holding
 * Submit when skipping is allowed, text_EndID decides whether the game or the title scene loads.
 */
using UnityEngine;

public class Show_Panels : MonoBehaviour
{
    [TextArea(2, 5)] public string[] texts_EN;
    [TextArea(2, 5)] public string[] texts_ES;
    public Sprite[] panels;
    public byte[] change_panel_at;
    public TextMesh story_text;
    public SpriteRenderer story_panel;
    public byte panels_progress;
    public byte panels_current_frame;
    /// <summary>
    /// This is the position of the next character to type. It goes back to 0 whenever a caption
    /// finishes.
    /// </summary>
    short panels_text_letter;
    bool panel_is_writting = true;
    /// <summary>
    /// Set after a pause character. Panels_TextWrite then skips exactly one 0.06 s tick.
    /// </summary>
    bool text_PAUSE;
    /// <summary>
    /// Starts true, so Submit is ignored until the first caption has finished typing.
    /// </summary>
    public bool panel_is_changing = true;
    public float hold_to_skip;
    public static bool Prefs_CanSkip_Diaglogue;
    public Transform hold_bar;

    public AudioSource SFX_text_sound;

    /*
     --TEXT END ID's--
     [0]: Start Game
     [1]: Return to title
     */
    public byte text_EndID;

    void Start()
    {
        story_text.text = "";
        InvokeRepeating("Panels_TextWrite", 0f, 0.06f);
    }
    void Update()
    {
        if (text_EndID == 0 && Input.GetButton("Cancel")) Prefs_Stuff.Scn_ToTitle(); //Volta pro início

        if (Prefs_CanSkip_Diaglogue) //Se tiver permitido pular o diaglógio sar pular logo
        {
            if (Input.GetButton("Submit"))
            {
                hold_to_skip += Time.deltaTime;
                // The bar grows 6 units wide per second held. It is 9 wide when the 1.5 s
                // threshold is reached.
                hold_bar.localScale = Vector3.right * hold_to_skip * 6f + Vector3.up + Vector3.forward;
            } else
            {
                hold_to_skip = 0f;
                hold_bar.localScale = Vector3.zero + Vector3.up + Vector3.forward;
            }

            // Every frame at or past 1.5 s schedules another Panels_OnEND, each running one second
            // later.
            if (hold_to_skip >= 1.5f) Invoke("Panels_OnEND", 1f);
        }

        if (Input.GetButtonDown("Submit") && !panel_is_changing)
        {
            // Any Submit on the last caption schedules the ending 1.5 s later, whether it
            // completes the typing or advances.
            if (panels_progress >= texts_EN.Length -1) Invoke("Panels_OnEND", 1.5f);

            if (panel_is_writting)
            {
                story_text.text = Panels_Get_LocalText();
                panel_is_writting = false;
                panels_text_letter = 0;
            }
            //Caixa de diaglógo
            else
            {
                story_text.text = "";
                panels_progress++;
                //Quadro localização
                for (byte i = 0; i < change_panel_at.Length; i++)
                {
                    if (panels_progress == change_panel_at[i])
                    {
                        // Frame 0 is the starting sprite, so entry i maps to frame i+1. For
                        // example, with change_panel_at {3, 6}, reaching caption 3 fades to
                        // panels[1].
                        panels_current_frame = (byte)(i + 1);
                        Panels_Next();
                    }
                }
                panel_is_writting = true;
            }
        }
    }
    void Panels_OnEND()
    {
        if (text_EndID == 0) Prefs_Stuff.Scn_ToGame(); //Vai pro jogo da baleia!!!!
        if (text_EndID == 1) Prefs_Stuff.Scn_ToTitle(); //Volta pro início
    }

    void Panels_TextWrite()
    {
        if (!panel_is_writting) return;

        if (text_PAUSE)
        {
            text_PAUSE = false;
            return;
        }

        string cur_text = Panels_Get_LocalText();

        // Typing ends here, which also clears panel_is_changing unless a panel fade is still
        // running; Submit stays ignored until the first text finishes.
        if (panels_text_letter >= cur_text.Length)
        {
            panel_is_writting = false;
            // While a fade is still pending, Panels_DoneChanging clears the flag instead. This
            // keeps Submit blocked until the panel swap ends.
            if (!IsInvoking("Panels_DoneChanging")) panel_is_changing = false;
            panels_text_letter = 0;
            return;
        }

        char c = cur_text[panels_text_letter];
        story_text.text += c;

        //--Pausa nessas letras--
        switch (c)
        {
            case ' ':
            case '-':
            case '.':
            case ',':
            case '\n':
                text_PAUSE = true;
                break;
        }
        //----
        SFX_text_sound.PlayOneShot(SFX_text_sound.clip);
        panels_text_letter++;
    }

    string Panels_Get_LocalText()
    {
        // Past the last caption this returns "", so typing stops on the next tick.
        if (panels_progress >= texts_EN.Length) return "";
        // texts_ES must have as many entries as texts_EN, because both are indexed by the same
        // progress.
        if (Prefs_Stuff.prefs_language == 1) return texts_ES[panels_progress]; //Espanhol
        else return texts_EN[panels_progress]; //Inglês
    }



    void Panels_Next()
    {
        panel_is_changing = true;
        // The panel dims in quarter-second steps to black at 0.75 s and swaps the sprite at 1 s.
        // It brightens back the same way and is fully white, with input unlocked, at 2 s.
        Invoke("Panels_darken_0", 0f);
        Invoke("Panels_darken_1", 0.25f);
        Invoke("Panels_darken_2", 0.5f);
        Invoke("Panels_darken_3", 0.75f);
        Invoke("Panels_Change", 1f);
        Invoke("Panels_darken_2", 1.25f);
        Invoke("Panels_darken_1", 1.5f);
        Invoke("Panels_darken_0", 1.75f);
        Invoke("Panels_DoneChanging", 2f);
    }
    void Panels_darken_0()
    {
        story_panel.color = Color.white * 0.75f;
    }
    void Panels_darken_1()
    {
        story_panel.color = Color.white * 0.5f;
    }
    void Panels_darken_2()
    {
        story_panel.color = Color.white * 0.25f;
    }
    void Panels_darken_3()
    {
        story_panel.color = Color.black;
    }
    void Panels_Change()
    {
        // A frame index past the panels array leaves the panel with no sprite.
        if (panels_current_frame >= panels.Length) {
            story_panel.sprite = null; //Caso esteja vazio
            return;
        }
        story_panel.sprite = panels[panels_current_frame];
    }
    void Panels_DoneChanging()
    {
        story_panel.color = Color.white;
        panel_is_changing = false;
    }
}
