/*
 * Drives the player submarine. Each frame it drains breath, adds stick input to the velocity, runs
 * a boost gated by a cooldown, moves the camera, animates the fish pilot and the breath bubbles,
 * and updates the timer. A repeating tick every quarter second works out a depth band from the y
 * position. It refills breath at the surface and fades the darkness overlay and the background
 * tracks toward that band. Trigger contacts handle damage, breath bubbles and the win pickup.
 * Disabling sub_collider marks the end of a run: Update, the tick and the contact handlers all
 * return early after that, and delayed Invokes call the scene-change helpers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Debug = UnityEngine.Debug;

public class FishSub : MonoBehaviour

{

    /// <summary>
    /// Static handle to the transform of the most recently started sub, assigned in Start.
    /// </summary>
    public static Transform main_sub = null;

    public static float Music_Volume = 1.0f;
    /// <summary>
    /// Instance property that reads and writes the shared static volume.
    /// </summary>
    public float get_music_vol
    {
        get { return Music_Volume; }
        set { Music_Volume = value; }
    }

    /// <summary>
    /// Hard mode drains breath faster, strengthens the boost, adds 8 to every hit and stores best
    /// times under its own key.
    /// </summary>
    public static bool Hard_Mode = false;
    /// <summary>
    /// Shifts the chosen background track up by one index in Update_Fixed4.
    /// </summary>
    public static bool FINAL_CHASE = false;


    public Transform player_cam_trans;
    public CircleCollider2D sub_collider; 
    public Rigidbody2D sub_rb;
    public SpriteRenderer sub_sprite;
    public Sprite[] IMG_sub_sprites;
    /// <summary>
    /// Hull health, starting at 100. It also sets max breath, so damage shrinks the air supply.
    /// </summary>
    public sbyte resistance = 100;
    /// <summary>
    /// Starts at 3, which equals max breath at full resistance. The sub drowns once breath reaches
    /// -0.5.
    /// </summary>
    public float breath = 3;
    /// <summary>
    /// Runs from -2 to 2 and wraps, so its absolute value is a triangle wave going 2, 0, 2 over
    /// about four seconds. It drives every wobble animation.
    /// </summary>
    private float wavyCounter = 0;
    public float wavyNumber { get { return Mathf.Abs(wavyCounter); } }

    /// <summary>
    /// Example: resistance 66 gives a max breath of 1.98.
    /// </summary>
    public float get_max_breath { get { return resistance*0.03f; } }

    public float sub_speed = 0.5f;
    public float get_sub_speed 
    { 
        get 
        {
            // Movement is quartered while the post-hit invulnerability timer is running.
            if (inv_frames>0) { return sub_speed/4f; }
            return sub_speed; 
        } 
    }
    public float sub_boost_counter = 3f;
    public GameObject SFX_sub_thud;
    public GameObject SFX_sub_metal;
            public GameObject SFX_sub_glass;

    public SpriteRenderer sub_fish_sprite;
    public Sprite[] IMG_fish_sprites;
    public GameObject SFX_o2;
    public GameObject SFX_bubble_boost;
    public GameObject SFX_drown;
    public GameObject VFX_hit_effect;
    /// <summary>
    /// Seconds of invulnerability. Sub_TakeDamage sets it to 1 and Update counts it down. Hazard
    /// contacts are ignored until it is back to zero or below.
    /// </summary>
    public float inv_frames = 0;



    public Transform sub_back_trans, sub_tail_trans;
    public Transform sub_lightL_trans, sub_lightR_trans;

    public Transform sub_shield_trans;
    /// <summary>
    /// Damage comes off the shield first. Any overflow past zero is carried into resistance.
    /// </summary>
    public sbyte shield_resist = 0;



    public SpriteRenderer sub_darkness_sprite;
    public Sprite[] IMG_darkness_sprites;
    private AudioSource prev_bg_track;
    public AudioSource[] bg_tracks;
    public AudioSource bg_ambience;

    public Image[] UI_breath_bubbles;
    public Text UI_timer;

    public GameObject VFX_sub_parts;
    public ParticleSystem VFX_sub_1part;
    public GameObject VFX_fish_part;

    public GameObject VFX_tiny_bubble;
    public float scared = 0;
    public GameObject VFX_boom;

    public AudioSource sub_engine;

    public bool sub_is_moving = false;
    /// <summary>
    /// Y thresholds in descending order. get_depth_ID returns the index of the last threshold at or
    /// above y - 0.3, and -1 means above all of them, which is treated as the surface.
    /// </summary>
    public short[] DEPTH_LEVELS = {19,-29,-112,-190,-356};
    public sbyte get_depth_ID
    {
        get
        {
            sbyte ret = -1;
            for (sbyte i = 0; i < DEPTH_LEVELS.Length; i ++)
            {
                // Because the levels descend, each deeper match overwrites ret. Example: y = -50
                // gives -50.3, which is at or below 19 and -29 but not -112, so the result is 1.
                if (transform.position.y - 0.3f <= DEPTH_LEVELS[i])
                {
                    ret = i;
                }
            }

            return ret;
        }
    }




    private void Start() {
        main_sub = transform;
        sub_collider.enabled = true;
        // Depth effects run four times a second instead of every frame, starting immediately.
        InvokeRepeating("Update_Fixed4", 0, 0.25f);
    }
    // Update is called once per frame
    private void Update()
    {
        
        // A disabled collider means the run has ended in a win or a loss.
        if (!sub_collider.enabled) { return; }
        
        //Breath DECREASE.
        breath -= Time.deltaTime * (Hard_Mode ? 0.05f : 0.04f);
        // Allows a short negative margin. At 0.04 per second a full 3 breaths lasts (3 + 0.5) /
        // 0.04 = 87.5 s, or 70 s in hard mode.
        if (breath <= -0.5f)
        {
            //U DROWNED AND DIED.
            Lose_IDrowned();
        }

        if (wavyCounter >= 2)
        {
            wavyCounter -= 4;
        }
        wavyCounter += Time.deltaTime;

        // The timer may end slightly below zero; every check uses <= 0 or > 0.
        if (inv_frames >= 0)
        {
            inv_frames -= Time.deltaTime;
        }


        float MVE_X = Input.GetAxis("Horizontal");
        float MVE_Y = Input.GetAxis("Vertical");
        sub_is_moving = false;

        // Input with a dead zone of 0.05 is added to the velocity as an acceleration scaled by
        // deltaTime, so momentum carries over between frames.
        if (Mathf.Abs(MVE_X) > 0.05f)
        {
            sub_rb.velocity = new Vector2(
                sub_rb.velocity.x + MVE_X * get_sub_speed * Time.deltaTime, 
                sub_rb.velocity.y);
            sub_is_moving = true;
        }
        if (Mathf.Abs(MVE_Y) > 0.05f)
        {
            sub_rb.velocity = new Vector2(
                sub_rb.velocity.x, 
                sub_rb.velocity.y + MVE_Y * get_sub_speed * Time.deltaTime);
            sub_is_moving = true;
        }

        // Submit is only read once the cooldown has reached zero. The surface tick resets the
        // counter to 0.5 every 0.25 s, so boosting is impossible at the surface.
        if (sub_boost_counter > 0)
        {
            sub_boost_counter -= Time.deltaTime;
        } else if (Input.GetButtonDown("Submit"))
        {
            Vector2 dir = new Vector2(MVE_X, MVE_Y);
            // With no stick input the boost pushes straight up.
            if (dir == Vector2.zero) { dir = Vector2.up; }
            // The boost replaces the velocity outright. With sub_speed 0.5 and a full stick it
            // gives a speed of 0.6.
            dir *= get_sub_speed * (Hard_Mode ? 1.22f : 1.2f);
            sub_rb.velocity = dir;
            sub_is_moving = true;
            Instantiate(SFX_bubble_boost, transform.position, new Quaternion(0, 0, 0, 0));
            VFX_bubble_boom();
            sub_boost_counter = 1f;
            // Each boost costs 0.4 breath (-2 × 0.2). A negative value leaves the fish sprite
            // unchanged.
            Fish_BreatheBubble( -2, true );
        }
        // Gravity is weaker while moving. Above the surface, extra gravity pulls the sub back
        // down.
        sub_rb.gravityScale = (sub_is_moving ? 0.05f : 0.25f);
        if (get_depth_ID == -1)
        {
            sub_rb.gravityScale += sub_speed/9.75f;
        }

        sub_darkness_sprite.transform.localScale = Vector3.one * (1.48f + wavyNumber/50f);


        // The camera follows y fully, follows x only within [-5, 5], and keeps its own z.
        player_cam_trans.position = 
            (Vector3.right * Mathf.Clamp( transform.position.x, -5.0f, 5.0f) )
             + (Vector3.up * transform.position.y) 
             + (Vector3.forward * player_cam_trans.position.z);



        if (scared > 0)
        {
            scared -= Time.deltaTime;
            // Sprite 3 is shown while scared. ind toggles between 0 and 1 to make the fish squash
            // and stretch quickly.
            sub_fish_sprite.sprite = IMG_fish_sprites[3];
            int ind = (int)(wavyNumber*6) % 2;
            sub_fish_sprite.transform.localScale = (Vector3.one*0.95f)
                                                    + (Vector3.right*ind*0.1f)
                                                    + (Vector3.down*ind*0.1f);
        } else
        {
            scared = 0;
            // Sprite 4 is the breathing pose. It is left in place until Fish_ToIdle_FromBreathing
            // swaps it back.
            if (sub_fish_sprite.sprite != IMG_fish_sprites[4])
            {
                if (sub_is_moving)
                {
                    // Alternates between sprites 1 and 2 while swimming.
                    sub_fish_sprite.sprite = IMG_fish_sprites[1 + (int)(wavyNumber*5)%2];
                } else
                {
                    sub_fish_sprite.sprite = IMG_fish_sprites[0];
                }
            }
            
            sub_fish_sprite.transform.localScale = (Vector3.one*0.95f)
                                                    + Vector3.right*(wavyNumber - 1)*0.05f 
                                                    - Vector3.up*(wavyNumber - 1)*0.05f;
        }

        // Pitch ranges from 0.9 to 1.65, and it hits the cap at a speed of 1.35 × sub_speed.
        sub_engine.pitch = 0.9f + Mathf.Clamp( sub_rb.velocity.magnitude/sub_speed/1.8f, 0, 0.75f);


        // The base scale is reset every frame before UI_AdjustBubbleImage applies its += shrink.
        // Without this reset the shrink would build up frame after frame.
        foreach ( Image bub in UI_breath_bubbles)
        {
            bub.transform.localScale = Vector3.one + Vector3.one*(wavyNumber-1)*0.025f;
        }
        UI_AdjustBubbleImage(0);
        UI_AdjustBubbleImage(1);
        UI_AdjustBubbleImage(2);

        UI_timer.text = GetPlayTime();

        Sub_Animate_Back(MVE_X, MVE_Y);
    }


    private void VFX_bubble_boom()
    {
        for (byte i = 0; i < 3; i++)
        {
            Instantiate(VFX_tiny_bubble, transform.position + Vector3.right*Random.Range(-2, 3)*0.12f + Vector3.up*Random.Range(-3, 3)*0.1f, new Quaternion(0, 0, 0, 0));
        }
    }

    /// <summary>
    /// Each bubble stands for a third of max breath. Example with max 3 and breath 1.5: bubble 0
    /// gets alphaMod 1, bubble 1 gets 0.5 and bubble 2 gets 0. An empty bubble is drawn at half
    /// colour and alpha.
    /// </summary>
    private void UI_AdjustBubbleImage(byte id)
    {
        float alphaMod = Mathf.Clamp( breath - (get_max_breath/3)*id, 0, 1 );
        UI_breath_bubbles[id].color = new Color(1, 1, 1, 0.784f)*(alphaMod+1)/2;

        // A full bubble keeps its scale. An empty one loses 0.25, from (0.5 - 1) × 0.5.
        UI_breath_bubbles[id].transform.localScale += (Vector3.one*((alphaMod+1)/2 - 1))*0.5f;
    }

    private void Sub_Animate_Back(float x, float y)
    {
        // Back and tail shift opposite to the input, capped at 0.08. The tail moves 2.6 times as
        // far, which gives a trailing look.
        float cX = Mathf.Clamp(x/-8, -0.08f, 0.08f);
        float cY = Mathf.Clamp(y/-8, -0.08f, 0.08f);

        sub_back_trans.localPosition = Vector3.right*cX + Vector3.up*cY;

        sub_tail_trans.localPosition = Vector3.right*(cX*2.6f) + Vector3.up*(cY*2.6f);
    }
    


    private void Update_Fixed4()
    {
        if (!sub_collider.enabled) { return; }
        
        

        Color col_map_darkness = Color.clear;
        sbyte depth = get_depth_ID;

        // Darkness targets get stronger with depth. Bands -1 and 0 keep it clear, and the surface
        // also refills breath.
        switch (depth)
        {
            case -1:
                Fish_BreatheBubble(1, true);
                sub_boost_counter = 0.5f;
            break;

            case 1:
                col_map_darkness = Color.white*0.38f;
            break;
            case 2:
                col_map_darkness = Color.white*0.68f;
            break;
            case 3:
                col_map_darkness = Color.white*0.92f;
            break;
            case 4:
                col_map_darkness = Color.white;
            break;
        }


        if (FINAL_CHASE)
        {
            depth++;
        }



        for (byte i = 0; i < bg_tracks.Length; i ++)
        {
            if (bg_tracks[i] != null)
            {
            // The track index is depth + 1, so the surface uses track 0. Starting a new track
            // scares the fish.
            if (i == depth+1)
            {
                if (!bg_tracks[i].isPlaying)
                {
                    bg_tracks[i].Play();
                    //EVERYONE GETS SCARED
                    Fish_ScareEm(1f);
                }
                // The volume eases toward Music_Volume, closing two thirds of the gap each tick.
                // Every other track drops to a third of its volume each tick but keeps playing.
                bg_tracks[i].volume = ((bg_tracks[i].volume*1) + Music_Volume*2)/3;
            } else
            {
                bg_tracks[i].volume = ((bg_tracks[i].volume*1) + 0)/3;
            }
            }
        }

        // Halves the distance to the target darkness each tick.
        sub_darkness_sprite.color = ((sub_darkness_sprite.color*1)+col_map_darkness)/2;
    }


    

    private void Fish_ToIdle_FromBreathing()
    {
        if (sub_fish_sprite.sprite == IMG_fish_sprites[4])
        {
            sub_fish_sprite.sprite = IMG_fish_sprites[0];
        }
    }


    /// <summary>
    /// Each unit is worth 0.2 breath, capped at max breath. Positive values show the breathing pose
    /// for 0.75 s. Negative values from boosts and hits are not clamped here; Update handles
    /// drowning.
    /// </summary>
    public void Fish_BreatheBubble(sbyte bubble_val, bool silent = false)
    {
        if (bubble_val > 0)
        {
            sub_fish_sprite.sprite = IMG_fish_sprites[4];
            if (!silent)
            {
                Instantiate(SFX_o2, transform);
            }
            // The reset only applies if the breathing sprite is still showing.
            Invoke("Fish_ToIdle_FromBreathing", 0.75f);
        }
        breath += bubble_val*0.2f;
        if (breath > get_max_breath) {  breath = get_max_breath;  }

    }

    public void Sub_TakeDamage(sbyte dmg, bool from_right)
    {
        if (Hard_Mode)
        {
            dmg += 8;
        }


        inv_frames = 1;
        Fish_BreatheBubble(-2, true);
        Instantiate(SFX_sub_metal, transform.position, new Quaternion(0, 0, 0, 0), player_cam_trans);
        // Example: with a shield of 5 and a hit of 12, the shield goes to -7. The next block moves
        // that -7 onto resistance and zeroes the shield.
        if (shield_resist > 0)
        {
            shield_resist -= dmg;
        } else
        {
            resistance -= dmg;
        }
        if (shield_resist <= 0)
        {
            resistance += shield_resist;
            shield_resist = 0;
        }
        // The code goes on to the sprite changes below even after the sub explodes.
        if ( resistance <= 0 ) { resistance = 0; Lose_IExplode(); }


        // Below 33 both lights go out; from 33 to 65 one light goes out; 66 and above keep the
        // intact hull sprite.
        if (resistance < 33)
        {
            sub_sprite.sprite = IMG_sub_sprites[2];

            // The glass break and the flicker sequence run only while a light is still on, so each
            // stage plays once.
            if (sub_lightL_trans.gameObject.activeInHierarchy || sub_lightR_trans.gameObject.activeInHierarchy)
            {
                sub_lightL_trans.gameObject.SetActive(false);
                sub_lightR_trans.gameObject.SetActive(false);
                // Flickers through darkness sprites 0, 1 and 0, ending on 0.
                Invoke("Sub_Flicker_Lights_0", 0.1f);
                Invoke("Sub_Flicker_Lights_1", 0.33f);
                Invoke("Sub_Flicker_Lights_0", 0.50f);
                Instantiate(SFX_sub_glass, transform);
            }
        } else if (resistance < 66)
        {
            sub_sprite.sprite = IMG_sub_sprites[1];

            if (sub_lightL_trans.gameObject.activeInHierarchy&&sub_lightR_trans.gameObject.activeInHierarchy)
            {
                // from_right is true when the contact x is at or to the right of the sub, so the
                // light on the struck side goes out.
                if (!from_right)
                {
                    sub_lightL_trans.gameObject.SetActive(false);
                } else
                {
                    sub_lightR_trans.gameObject.SetActive(false);
                }
                Invoke("Sub_Flicker_Lights_1", 0.1f);
                Invoke("Sub_Flicker_Lights_2", 0.33f);
                Invoke("Sub_Flicker_Lights_1", 0.50f);

                Instantiate(SFX_sub_glass, transform);
            }
        } else
        {
            sub_sprite.sprite = IMG_sub_sprites[0];
            sub_darkness_sprite.sprite = IMG_darkness_sprites[2];
        }

    }
    private void Sub_Flicker_Lights_0()
    {
        sub_darkness_sprite.sprite = IMG_darkness_sprites[0];
    }
    private void Sub_Flicker_Lights_1()
    {
        sub_darkness_sprite.sprite = IMG_darkness_sprites[1];
    }
    private void Sub_Flicker_Lights_2()
    {
        sub_darkness_sprite.sprite = IMG_darkness_sprites[2];
    }
    

    public void Fish_ScareEm(float scary_val)
    {
        scared += scary_val;
        // Past 7.5 the value drops back to 5 rather than clamping at 7.5.
        if (scared > 7.5f) { scared = 5f; }
    }



    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!sub_collider.enabled) { return; }
        if (collision == null) { return; }
        // Plays a thud at the first contact point when hitting terrain tagged Earth.
        if (collision.gameObject.tag == "Earth") //SURFACE CRASHED!
        {
            Instantiate(SFX_sub_thud, collision.GetContact(0).point, new Quaternion(0, 0, 0, 0));
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!sub_collider.enabled) { return; }
        if (collision == null) { return; }
        // A hazard hurts only outside invulnerability. It spawns a hit effect parented to the
        // camera with a random rotation that lasts 0.25 s, deals 12 damage and knocks the sub away
        // from the contact point.
        if (collision.gameObject.tag == "Owie" && inv_frames <= 0)
        {
            GameObject FX = Instantiate(VFX_hit_effect, collision.ClosestPoint(transform.position), new Quaternion(0, 0, 0, 0), player_cam_trans);
            FX.transform.eulerAngles = new Vector3(0, 0, Random.Range(-360f, 0));
            Destroy(FX, 0.25f);
            Sub_TakeDamage(12, collision.ClosestPoint(transform.position).x >= this.transform.position.x);
            Fish_ScareEm(2f);
            // Replaces the velocity with a knockback of 1.5 × sub_speed pointing from the contact
            // point toward the sub.
            sub_rb.velocity = (collision.ClosestPoint(transform.position) - (Vector2)transform.position).normalized * -sub_speed*1.5f;
            Debug.Log("Ow!!!");
        }
        if (collision.gameObject.tag == "Fish")
        {
            Instantiate(collision.gameObject.GetComponent<Fish_Base>().SFX_fish_sound, collision.transform);
            // Pushes the fish along the direction from the sub to the contact point.
            collision.gameObject.GetComponent<Rigidbody2D>().velocity += (collision.ClosestPoint(transform.position) - (Vector2)transform.position).normalized * 1.5f;
        }
        if (collision.gameObject.tag == "Bubble")
        {
            Bubble bu = collision.gameObject.GetComponent<Bubble>();
            // The bubble's value is cast to sbyte. Positive values refill breath and play the O2
            // sound.
            Fish_BreatheBubble((sbyte)bu.bubble_value);
            if (bu.push_away)
            {
                Fish_ScareEm(0.5f);
                sub_rb.velocity += (collision.ClosestPoint(transform.position) - (Vector2)transform.position).normalized * -sub_speed;
            }
            bu.Pop_Bubble();
        }

        // The win pickup is popped through its Bubble component after the win sequence starts.
        if (collision.gameObject.tag == "Boba")
        {
            //YOU WIN! :)
            Win_Boba_Acquired();
            collision.gameObject.GetComponent<Bubble>().Pop_Bubble();
        }

        
    }


    
    /// <summary>
    /// Defaults to the time since the level loaded. Example: 125.5 s gives minutes 2, seconds 5 and
    /// hundredths 50, which formats as "02:05:50".
    /// </summary>
    public static string GetPlayTime(float? time = null){
		if (time == null)
		{
			time = Time.timeSinceLevelLoad;
		}
		//TIME
        int many_minutes = (int)(time/60);
        int its_seconds = (int)time - many_minutes*60;
        int its_hundredths = (int)((time - (int)time)*100);


        return many_minutes.ToString("00") + ":" + its_seconds.ToString("00") + ":" + its_hundredths.ToString("00");
    }


    private void Win_Boba_Acquired()
    {
        sub_collider.enabled = false;
        sub_rb.gravityScale = 0;
        string best_time_key = (Hard_Mode ? "Lowest_TimeHM" : "Lowest_Time");
        
        float previousBestTime = PlayerPrefs.GetFloat(best_time_key);
        
        // PlayerPrefs.GetFloat returns 0 for a missing key, so 0 is treated as no record yet.
        if (Time.timeSinceLevelLoad < previousBestTime || previousBestTime == 0)
        {
            PlayerPrefs.SetFloat(best_time_key, Time.timeSinceLevelLoad);
        }
        

        
        foreach (AudioSource src in bg_tracks)
        {
            if (src != null) { src.volume = 0; }
        }
        

        // The sub sinks briefly at 1 unit/s. From 1 s on, Win_Rise_ToTheTop fires every 0.2 s.
        sub_rb.velocity = Vector2.down*1.0f;
        sub_darkness_sprite.color = Color.clear;
        Sub_Animate_Back(0, 1f);
        InvokeRepeating("Win_Rise_ToTheTop", 1, 0.2f);
        
        Invoke("Win_LeaveGame", 5f);
        PlayerPrefs.Save();
        Debug.Log("- Time!");
    }
    private void Win_Rise_ToTheTop()
    {
        // Adds 2 plus the current vertical speed, roughly doubling it each tick. Starting from -1,
        // and before any drag, it goes 0, 2, 6, 14.
        sub_rb.velocity += Vector2.up * (2f + sub_rb.velocity.y);
    }
    private void Win_LeaveGame()
    {
        Prefs_Stuff.Set_CanSkipText();
        Prefs_Stuff.Scn_ToEndScreen();
    }



    //LOSE_ DROWNED.
    private void Lose_IDrowned()
    {
        // Drowning spawns a sound, bubbles and debris, then deactivates the sub. The lose screen
        // is scheduled for 5 s later.
        Instantiate(SFX_drown, transform.position, new Quaternion(0, 0, 0, 0));

        sub_collider.enabled = false;
        Invoke("Lose_LeaveGame", 5f);
        VFX_bubble_boom();
        VFX_Sub_Parts();
        this.gameObject.SetActive(false);
    }

    private void Lose_IExplode()
    {
        sub_collider.enabled = false;
        Invoke("Lose_LeaveGame", 5f);

        // An explosion adds a blast effect and the full parts prefab on top of the per-part
        // debris.
        Destroy(Instantiate(VFX_boom, transform.position, new Quaternion(0, 0, 0, 0)), 4);
        Destroy(Instantiate(VFX_sub_parts, transform.position, new Quaternion(0, 0, 0, 0)), 5.2f);

        VFX_Sub_Parts();
        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// The sprite is set on the source particle system just before each Instantiate, so the three
    /// copies start with the tail, the back and the hull sprite in turn.
    /// </summary>
    private void VFX_Sub_Parts()
    {
        for (byte i = 0; i < 3; i ++)
        {
            Sprite part_sprite = null;
            switch (i)
            {
                case 0:
                    part_sprite = sub_tail_trans.GetComponent<SpriteRenderer>().sprite;
                break;
                case 1:
                    part_sprite = sub_back_trans.GetComponent<SpriteRenderer>().sprite;
                break;
                default:
                    part_sprite = sub_sprite.sprite;
                break;
            }
            VFX_sub_1part.textureSheetAnimation.SetSprite(0, part_sprite);
            Destroy(Instantiate(VFX_sub_1part.gameObject, transform.position, new Quaternion(0, 0, 0, 0)), 5.2f);
        }

        GameObject fish_part = Instantiate(VFX_fish_part, transform.position, new Quaternion(0, 0, 0, 0));
        fish_part.GetComponent<Rigidbody2D>().velocity = sub_rb.velocity.normalized*4;
        // The fish piece flies along the sub's direction of motion at speed 4. Its spin sign
        // follows horizontal motion; zero motion gives spin -2.
        fish_part.GetComponent<Rigidbody2D>().angularVelocity = 2*(sub_rb.velocity.x > 0 ? 1 : -1);
        Destroy(fish_part, 5.2f);
    }


    private void Lose_LeaveGame()
    {
        Prefs_Stuff.Set_CanSkipText();
        Prefs_Stuff.Scn_ToLoseScreen();
    }
}
