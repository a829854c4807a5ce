using UnityEngine;

/// <summary>
/// Steers a 2D rigidbody back around its home, faces it along its velocity and squashes it with a
/// wave.
/// </summary>
public class Fish_Base : MonoBehaviour
{
    public Transform fish_house; //Selada/Posição inicial
    public Rigidbody2D fish_rb; //CADEIRAAAAAAAAA
    public float fish_speed = 3f;
    public byte braveness_halves = 2; //Raio (virado/2) renovador de agressividade

    float wavyCounter;
    public float wavyNumber //Usado para animar as coisas
    {
        get { return Mathf.Abs(wavyCounter) * 1.33f; }
    }

    public bool chasing_smh;
    public GameObject SFX_fish_sound;
    
    public virtual Vector3 Get_Target_Home() //--Usado para ser overridado por alguns inimigos
    {
        return fish_house.position;
    }

    private void Start()
    {
        //--No início dono seelado da home--
        fish_rb.velocity = Vector3.RotateTowards(Vector3.up * fish_speed, (Random.Range(0, 2) == 1 ? Vector3.left : Vector3.right), Random.Range(0.1f, 1f) * 240f * Time.deltaTime, 0f);
        ExtraStart();
    }
    protected virtual void ExtraStart() //READ-ONLY!... mas pode usar em outras classes
    {

    }



    private void Update()
    {
        //--Wavy Number--
        if (wavyCounter >= 0.75f) wavyCounter -= 1.5f; //wawy numwer
        // Faster fish wiggle faster; the counter wraps from 0.75 to -0.75, keeping wavyNumber
        // between 0 and about 1.
        wavyCounter += (fish_rb.velocity.magnitude + 0.5f) * Time.deltaTime; //Movimento vertical varia um pouco a velocidade

        //--Mão no volante--
        if(Vector3.Distance(Get_Target_Home(), transform.position) > Mathf.Clamp(braveness_halves/2f, 0.5f, FishSub.Hard_Mode ? 5.5f : 6f))
        {
            // Turning speed grows with the square of fish_speed, so fast fish correct their course
            // much harder.
            fish_rb.velocity = Vector3.RotateTowards(fish_rb.velocity, (Get_Target_Home() - transform.position) * fish_speed, fish_speed * (fish_speed + 1f) * 5f * Time.deltaTime, 0f);
            if(!chasing_smh) fish_rb.velocity *= 1f + (Time.deltaTime * 0.01f); //Aceleração durante a volta
        } else if(fish_rb.velocity.magnitude > fish_speed) fish_rb.velocity *= 1f - (Time.deltaTime * 0.1f); //Desacelera, caso esteja muito rápido

        //--Mira na direção determinada--
        if (fish_rb.velocity != Vector2.zero)
        {
            Vector3 rot = Quaternion.LookRotation(new Vector3(fish_rb.velocity.x, fish_rb.velocity.y, 0), fish_rb.velocity.y > 0 && fish_rb.velocity.x > 0 ? Vector3.right : Vector3.down).eulerAngles; //Rota de acordo com o movimento
            if(rot == Vector3.zero || fish_rb.velocity == Vector2.zero) fish_rb.velocity += (Vector2.up * fish_speed); //Caso não esteja se mexendo, tente nadar estranhamente
            else transform.eulerAngles = rot;
        } else fish_rb.velocity += (Vector2.up * fish_speed); //Caso não esteja se mexendo, tente nadar estranhamente

        //--Girar pra rotação--
        transform.Rotate(new Vector3(0, -90f, -180f));

        //--Animaçãozinha--
        transform.localScale = (Vector3.one * 0.9f) + (Vector3.right * (wavyNumber * 0.15f)) - (Vector3.up * ((wavyNumber * 0.05f) - 0.1f));

        //-Exta-
        ExtraUpdate();
    }
    protected virtual void ExtraUpdate() //READ-ONLY!... mas pode usar em outras classes
    {

    }
}
