using UnityEngine;

/// <summary>
/// Fish that leaves its home to chase the submarine once the sub comes near that home.
/// </summary>
public class Fish_Atk : Fish_Base
{
    public Transform sub_trans; //A fONTE DA NOOOOSSSSSSSS DORRRRRRRRÊS.........
    public float attack_rate = 4f;
    float attack_counter;

    public override Vector3 Get_Target_Home() //Overridar a função pra "chasing_smh" um dia ficar true
    {
        // With no home, the target is a fixed point 96 units below the origin.
        if(fish_house == null) return Vector3.down * 96f;
        return chasing_smh && sub_trans != null ? sub_trans.position : fish_house.position;
    }
    protected override void ExtraStart()
    {
        // Random first delay spreads the proximity checks of many fish across frames.
        InvokeRepeating("ChasingCheck", Random.Range(0f, 1f), 1f);
        InvokeRepeating("Extra_Fixed4", 0, 0.25f);//Usado em classes read-only
    }
    protected override void ExtraUpdate()
    {
        if(attack_counter > 0f) attack_counter -= Time.deltaTime;
        if(chasing_smh && attack_counter <= 0f && sub_trans != null) //Caso esteja com vontade de atacar, ataque o jogador
        {
            // Lunge of 1.1 times the swim speed toward the sub, at most once every attack_rate
            // seconds.
            fish_rb.velocity += (Vector2)(sub_trans.position - transform.position).normalized * (fish_speed * 1.1f);
            attack_counter = attack_rate;
            Fish_OnAttack();
        }
    }
    protected virtual void Extra_Fixed4() //READ-ONLY!... mas pode usar em outras classes
    {

    }
    protected virtual void Fish_OnAttack() //READ-ONLY!... mas pode usar em outras classes
    {
        Instantiate(SFX_fish_sound, transform);
    }
    protected void ChasingCheck() //Ver se está perto do jogador
    {
        if(sub_trans == null || fish_house == null)
        {
            chasing_smh = false;
            return;
        }

        // Distance is measured from the home, not the fish, so a sub near the home keeps the chase
        // on.
        chasing_smh = Vector3.Distance(fish_house.position, sub_trans.position) < braveness_halves;
    }
}
