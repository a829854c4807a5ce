/*
 * Extends the chasing fish with a charge that escalates over time. Every quarter second it copies
 * its chasing flag into FishSub.FINAL_CHASE. Each attack from the base class bumps a counter.
 * Every sixth attack adds a stronger lunge, shows the attack sprites and sound, then reverts to
 * the idle look a second later.
 */
using UnityEngine;

public class Fish_Shark : Fish_Atk
{
    public SpriteRenderer shark_sprite;
    public SpriteRenderer shark_eyes;
    public Sprite[] shark_frames;
    public Sprite[] shark_eye_frames;
    public byte times_attacked;
    public GameObject SFX_shark_idle;
    public GameObject SFX_shark_atk;

    protected override void Extra_Fixed4()
    {
        FishSub.FINAL_CHASE = chasing_smh;
    }
    override protected void Fish_OnAttack()
    {
        times_attacked++;
        // The counter resets after a lunge, so lunges happen on attacks 6, 12, 18 and so on.
        // Unlike the base, ordinary attacks spawn no SFX_fish_sound.
        if (times_attacked > 5 && sub_trans != null)
        {
            fish_rb.velocity += (Vector2)(sub_trans.position - transform.position).normalized * (fish_speed * 2.9f);
            shark_sprite.sprite = shark_frames[1];
            shark_eyes.sprite = shark_eye_frames[1];
            Instantiate(SFX_shark_atk, transform);
            Invoke("Shark_ChangeToIdle", 1f); //Volta a "normal" depois de um segundo
            times_attacked = 0;
        }
    }
    void Shark_ChangeToIdle()
    {
        shark_sprite.sprite = shark_frames[0];
        shark_eyes.sprite = shark_eye_frames[0];
        Instantiate(SFX_shark_idle, transform);
    }
}
