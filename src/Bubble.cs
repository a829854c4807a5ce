using UnityEngine;

/// <summary>
/// Floats or bobs a bubble and pops it with a short-lived effect; bubble_value is never read here.
/// </summary>
public class Bubble : MonoBehaviour
{
    public GameObject VFX_pop_bubble;
    public bool bop_up_n_down;
    public bool push_away;
    public byte bubble_value = 5;

    float wavyCounter;
    public float wavyNumber //Usado para animar as coisas
    {
        get { return Mathf.Abs(wavyCounter); }
    }


    // Start is called before the first frame update
    void Start()
    {
        if (!bop_up_n_down) Invoke("Pop_Bubble", 10f); //Explode depois... de 10 segundos?
        
    }

    // Update is called once per frame
    void Update()
    {
        //--Wavy Number--
        if (wavyCounter >= 0.5f) wavyCounter--; //wawy numwer
        // Counter runs from about -0.5 to 0.5, so wavyNumber sweeps 0 to 0.5 and back once a
        // second.
        wavyCounter += Time.deltaTime;

        //--Animaçãozinha--
        transform.localScale = (transform.localScale + ((Vector3.one * 0.95f) + (Vector3.right * wavyNumber * 0.2f) - (Vector3.up * wavyNumber * 0.2f)) * Time.deltaTime) / (1f + Time.deltaTime); //Bolha infla e diminui
        if (!bop_up_n_down) transform.position += Vector3.up * 0.3f * Time.deltaTime + Vector3.right * (wavyNumber - 0.25f) * 0.4f * Time.deltaTime; //Subidinha das bolhas
        else transform.position = (gameObject.tag == "Boba" ? new Vector3(0f, -98.5f, 0f) : transform.position) + Vector3.up * (wavyNumber - 0.25f) * 2f * Time.deltaTime; //Efeito de oscilação vertical{bop up and down}
    }
    public void Pop_Bubble() //--VFX pra bolha soltar leite quando estourar
    {
        // The popped effect is destroyed after one second, so it needs no cleanup script of its
        // own.
        Destroy(Instantiate(VFX_pop_bubble, transform.position, new Quaternion(0,0,0,0)), 1f);
        Destroy(gameObject);
    }
}
