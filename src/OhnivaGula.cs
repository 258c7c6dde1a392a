/*
 * A one-shot fire burst tied to a block position. Play arms it; Update then waits about 0.1 s of
 * unpaused play time. After that it plays a sound and particles, asks Builder to add water at the
 * stored cell, enables the damaging trigger, and grows the child from double size back to normal
 * over 2 s. When the growth ends, iTween calls DestroyThis. While the burst is armed, the box
 * collider size follows the child's scale every frame.
 */
using UnityEngine;

public class OhnivaGula : MonoBehaviour
{
    private bool mozes;
    public bool trigger;
    private float cas;
    private int hej;
    private DataBlock voda;
    public Block water;
    private Vector3i kocka;
    private bool scale;
    private Builder buil;

    void Awake()
    {
        buil = FindObjectOfType<Builder>();
        voda = new DataBlock(water);
        mozes = false;
        trigger = false;
        scale = false;
    }

    void Update()
    {
        if (GameInitializer.generatingMap || !GameState.IsPlaying || GameState.IsPause)
            return;
        if (mozes && cas < 0.1f)
            cas += Time.deltaTime;
        else if (mozes == true)
        {
            Sound.Play(Sound.clip[68], base.transform.position, 100f);
            if (!GetComponent<ParticleSystem>().isPlaying)
                GetComponent<ParticleSystem>().Play();
            // The water check is skipped when the stored position equals Vector3i.one or lies
            // above y 20.
            if (kocka != Vector3i.one && kocka.y <= 20)
                StartCoroutine(buil.CheckForAddingWater(true, kocka, Map.instance));
            trigger = true;
            GetComponent<BoxCollider>().enabled = true;
            iTween.ScaleFrom(transform.GetChild(0).gameObject, iTween.Hash("scale", Vector3.one * 2f, "time", 2f, "oncomplete", "DestroyThis", "oncompletetarget", gameObject));
            // Clearing mozes makes this branch run once per Play, because cas is never reset.
            mozes = false;
        }
        if (scale)
            GetComponent<BoxCollider>().size = transform.GetChild(0).localScale;
    }

    public void Play(Vector3i pos)
    {
        mozes = true;
        kocka = pos;
        scale = true;
    }

    public void DestroyThis()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider coll)
    {
        if (trigger == true && coll.transform.tag == "Player")
            coll.GetComponent<Stats>().HPMinus(49f / transform.localScale.x, transform.position, 5f);
    }
}
