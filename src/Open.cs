/*
 * A trap or door-like block whose open state and remaining uses are kept in the map's block data
 * byte. On its first scene-2 Update it reads that byte: values above 7 mean open, and the
 * remainder holds half of life. While open, OnTriggerEnter hits a living tagged creature or the
 * Player, then closes, spends one life and writes the state back. Update re-arms the collider once
 * an opening animation finishes and clears the block when life reaches 0. OnTriggerExit clears
 * Pasca on creatures that leave. OpenAnim and CloseAnim only play clips and flip IsOpen.
 */
using System.Collections.Generic;
using UnityEngine;

public class Open : MonoBehaviour
{

    /// <summary>
    /// True while open. A hit sets it false, OpenAnim sets it true, and the map byte mirrors it by
    /// adding 8.
    /// </summary>
    public bool IsOpen;
    public bool pasca;
    /// <summary>
    /// Remaining uses. The map stores this halved and rounded up, so only even values come back
    /// unchanged after a reload.
    /// </summary>
    public byte life;

    /// <summary>
    /// Set until the first scene-2 Update reads the block data, because pos is only filled in then.
    /// </summary>
    private bool ft = true;
    /// <summary>
    /// Remembers which open clip OpenAnim played, so CloseAnim plays the matching close clip.
    /// </summary>
    private bool invertOpen;
    private Vector3i pos;
    private static Dictionary<string, int> gx, gy;

    void Awake()
    {
        pasca = transform.name.Contains("Trap");
        // Only trap-named objects run Update from the start. Others stay disabled until a hit sets
        // enabled to true.
        enabled = pasca;
    }

    void Update()
    {
        // Nothing runs outside scene index 2, including the first-frame setup.
        if (Application.loadedLevel != 2) return;
        if (ft)
        {
            ft = false;
            // This is the block cell under the object's pivot. Every later map read and write uses
            // this cell.
            pos = Vector3i.Floor(transform.position);
            byte b = Map.instance.GetBlock(pos).data;
            // The value 8 marks open. For example, data 11 means open with 3 left, which becomes
            // life 6 below.
            IsOpen = b > 7;
            if (IsOpen)
            {
                GetComponentInChildren<Animation>().Play("open");
                b -= 8;
            }
            // A stored 0 gives 10 lives for Rat-named objects and 14 otherwise. Any other value is
            // doubled, so 7 gives 14.
            life = (byte)(b == 0 ? transform.name.StartsWith("Rat") ? 10 : 14 : b * 2);
        }
        // The setup above runs even while paused or while the map is generating; everything below
        // waits for play.
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
            return;
        // The condition needs the animation stopped and the collider still off, so this block runs
        // once per opening; after it the collider is on.
        if (IsOpen && !GetComponentInChildren<Animation>().isPlaying && !GetComponent<BoxCollider>().enabled)
        {
            GetComponent<BoxCollider>().enabled = true;
            enabled = false;

            DataBlock d = Map.instance.GetBlock(pos);
            // Ceil keeps any nonzero life nonzero. For example, life 5 stores 3 plus 8 for open,
            // which is 11, and that reads back as life 6.
            d.data = (byte)(Mathf.Ceil(life / 2.0f) + (IsOpen ? 8 : 0));

            // Writing the byte back keeps the map in step with IsOpen and life, so the next
            // first-frame read restores both.
            Map.instance.SetBlock(pos, d);
        }
        // This is reached after a hit because the hit sets enabled to true. The hit that spends
        // the last life brings it to 0, and the cell is replaced by a default block and rebuilt.
        if (life == 0)
            MapBuilder.SetBlockAndRebuild(Map.instance, pos, default(DataBlock));
    }

    void OnTriggerEnter(Collider coll)
    {
        // A closed trap ignores every collider, and each hit closes it, so each opening hits at
        // most one target.
        if (IsOpen)
        {
            // Each creature case first checks that the target is not Kaput. A dead target returns
            // early, which leaves the trap open and life unchanged.
            switch (coll.transform.tag)
            {
                case "enemy":
                    // Damage is 10 for Rat-named traps and 25 otherwise. The second argument is 0
                    // when life is 1, meaning this hit spends the last use, and -1 otherwise.
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : life == 1 ? 0 : -1);
                    else return;
                    break;
                case "mob":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "mobpart":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "enemy1":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "builder16":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "enemyNightBuilder1":
                    // This case has no else branch, so a Kaput target here still goes on to close
                    // the trap and spend a life.
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    break;
                case "enemyNightBuilder2":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "enemyNightBuilder3":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "enemy2":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "shooter16":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "enemyNightShooter":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "scorpion":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "trader0":
                    // trader0, and villagerO below, are read through their own AI classes and the
                    // lowercase kaput field instead of IDamegable.
                    if (!coll.GetComponent<TraderAI>().kaput)
                        coll.GetComponent<TraderAI>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "trader1":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "trader2":
                case "trader3":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "villager":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "villagerO":
                    if (!coll.GetComponent<VillagerOAI>().kaput)
                        coll.GetComponent<VillagerOAI>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "aztecBuilder":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "aztecArcher":
                    // The dead check reads AztecShooterAI, while the hit goes through IDamegable
                    // on the same collider.
                    if (!coll.GetComponent<AztecShooterAI>().kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "aztecTrader":
                case "aztecShaman":
                    // aztecTrader and aztecShaman share this case and both use AztecWomanTraderAI.
                    if (!coll.GetComponent<AztecWomanTraderAI>().kaput)
                        coll.GetComponent<AztecWomanTraderAI>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "aztecVillager":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "monkey":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "cannibalBoss":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "gorilla":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "xavier":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "bunny":
                    if (!coll.GetComponent<IDamegable>().Kaput)
                        coll.GetComponent<IDamegable>().Hit(transform.name.StartsWith("Rat") ? 10 : 25, life == 1 ? 0 : -1);
                    else return;
                    break;
                case "Player":
                    // The Player has no dead check and takes damage through Stats.HPMinus, with
                    // its own position as the hit point.
                    coll.GetComponent<Stats>().HPMinus(transform.name.StartsWith("Rat") ? 10 : 25, coll.transform.position);
                    break;
                default:
                    // Other tags return here, so the trap stays open for the next collider.
                    return;
            }
            // The sound, close clip and disabled collider follow every hit, whichever case above
            // broke out.
            Sound.Play(Sound.clip[214], transform.position + Vector3.up);
            GetComponentInChildren<Animation>().Play("close");
            GetComponent<BoxCollider>().enabled = false;
            // life is a byte and is lowered only here, once per hit.
            life--;
            // Re-enabling Update lets it see life 0, and lets it re-arm the collider after a later
            // OpenAnim.
            enabled = true;
            IsOpen = false;

            DataBlock d = Map.instance.GetBlock(pos);
            // IsOpen is already false, so only the halved life is stored. For example, life 13
            // stores 7, which reads back as 14.
            d.data = (byte)(Mathf.Ceil(life / 2.0f) + (IsOpen ? 8 : 0));

            Map.instance.SetBlock(pos, d);
        }
    }

    void OnTriggerExit(Collider coll)
    {
        // This runs whether or not the trap is open. It clears Pasca on any listed creature that
        // leaves and is not Kaput.
        switch (coll.transform.tag)
        {
            case "enemy":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "mob":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "mobpart":
                // mobpart clears Pasca even on a Kaput target.
                coll.GetComponent<IDamegable>().Pasca = false;
                break;
            case "enemy1":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "builder16":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "enemyNightBuilder1":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                break;
            case "enemyNightBuilder2":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "enemyNightBuilder3":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "enemy2":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "shooter16":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "enemyNightShooter":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "scorpion":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "trader0":
                if (!coll.GetComponent<TraderAI>().kaput)
                    coll.GetComponent<TraderAI>().Pasca = false;
                else return;
                break;
            case "trader1":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "trader2":
            case "trader3":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "villager":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "villagerO":
                if (!coll.GetComponent<VillagerOAI>().kaput)
                    coll.GetComponent<VillagerOAI>().Pasca = false;
                else return;
                break;
            case "aztecBuilder":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "aztecArcher":
                // As in the enter handler, the dead check uses AztecShooterAI, while the write
                // goes through IDamegable.
                if (!coll.GetComponent<AztecShooterAI>().kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "aztecTrader":
            case "aztecShaman":
                if (!coll.GetComponent<AztecWomanTraderAI>().kaput)
                    coll.GetComponent<AztecWomanTraderAI>().Pasca = false;
                else return;
                break;
            case "aztecVillager":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "monkey":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "cannibalBoss":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "gorilla":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "xavier":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            case "bunny":
                if (!coll.GetComponent<IDamegable>().Kaput)
                    coll.GetComponent<IDamegable>().Pasca = false;
                else return;
                break;
            default:
                // Unlisted tags leave nothing changed.
                break;
        }
    }

    public void OpenAnim(bool invOpen)
    {
        // Repeated calls while open do nothing, so invertOpen keeps the direction of the first
        // opening.
        if (IsOpen) return;
        invertOpen = invOpen;
        // Only the clip and IsOpen change here. The collider and map byte are updated by Update
        // after the clip ends, and only while this component is enabled.
        GetComponentInChildren<Animation>().Play(invertOpen ? "open2" : "open");
        IsOpen = true;
    }

    public void CloseAnim()
    {
        if (!IsOpen) return;
        // The collider and map byte are left as they are. An armed collider stays on, but
        // OnTriggerEnter ignores it while IsOpen is false.
        GetComponentInChildren<Animation>().Play(invertOpen ? "close2" : "close");
        IsOpen = false;
    }
}
