using UnityEngine;

/// <summary>
/// Pulsing oxygen vent that releases bubbles, with every fourth one rare, but only while the sub is
/// within 6 units.
/// </summary>
public class Oxygen_Source : MonoBehaviour
{
    public GameObject bubble_visual;
    public GameObject bubble_common; //Bolhas quaisquer
    public GameObject bubble_rare; //Boba
    /// <summary>
    /// Static, so changing it affects every vent, and the new rate applies after each vent's next
    /// release.
    /// </summary>
    public static float bubble_rate = 10f;

    public GameObject SFX_bubble;
    byte releases_since_rare;
    float bubble_counter;
    public bool flipped;

    float wavyCounter;
    public float wavyNumber //Usado para animar as coisas
    {
        get { return Mathf.Abs(wavyCounter); }
    }

    private void Start()
    {
        // Random first delay of up to half the rate keeps vents from releasing in sync.
        bubble_counter = Random.Range(0f, bubble_rate/2);
    }
    void Update()
    {
        // Beyond 6 units the timer and animation freeze, so distant vents hold their countdown.
        if (FishSub.main_sub == null || Vector3.Distance(FishSub.main_sub.position, transform.position) > 6) return;

        //--Wavy Number--
        if (wavyCounter >= 1.5f) wavyCounter -= 3f; //wawy numwer
        wavyCounter += Time.deltaTime;

        //--Animaçãozinha--
        transform.localScale = (transform.localScale + ((Vector3.one + Vector3.up * wavyNumber * 0.1f)) * Time.deltaTime) / (1f + Time.deltaTime); //Pulsa
        transform.eulerAngles = new Vector3(0f, ((wavyNumber - 0.75f) * 20f) + (flipped ? 180 : 0), 0f); //Balança meio loucão

        //--Bubublebublebulb--
        if (bubble_counter > 0f) bubble_counter -= Time.deltaTime;
        else
        {
            GameObject bubble = bubble_common;
            // Counter goes up with each release and starts again after a rare one, so releases 4,
            // 8, 12 and so on are rare.
            if (++releases_since_rare >= 4)
            {
                bubble = bubble_rare; //uma a cada quatro será boba
                releases_since_rare = 0;
            }
            Instantiate(bubble, transform.position, new Quaternion(0, 0, 0, 0)); //ATIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIII
            // Jumps to a wide scale that the easing line above then relaxes back toward normal
            // size.
            transform.localScale = Vector3.one + (Vector3.right * 0.33f) + (Vector3.up * 0.1f); //Fica grande que nem sonic quando solta bolha

            bubble_counter = bubble_rate;
            // Random.Range is evaluated again every iteration, so the number of small bubbles is
            // not a plain uniform 2 to 4.
            for (byte i = 0; i < Random.Range(2, 5); i++) Invoke("VFX_little_bubble", Random.Range(0.75f, 3.5f));
            Instantiate(SFX_bubble, transform);
        }
    }

    void VFX_little_bubble()
    {
        // Offsets are whole steps from -2 to 2 times 0.08, i.e. within 0.16 units of the vent.
        Instantiate(bubble_visual, transform.position + Vector3.right *  (Random.Range(-2,3)) * 0.08f, new Quaternion(0,0,0,0));
    }
}
