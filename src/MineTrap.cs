/*
 * Carries out a mine's explosion. After a delay it damages nearby objects through a trigger
 * collider, then removes or cracks blocks in a 5x5x5 cube around the mine over several frames.
 * SetTNT sorts the blocks it reaches into list2, to destroy, and list3, to crack, and records
 * every touched chunk in list. Rebuild2 works through list3 ten blocks per frame and moves blocks
 * whose crack level reaches zero into list2. Rebuild then works through list2 the same way and,
 * once it is empty, clears the mine's own block and marks the recorded chunks dirty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MineTrap : MonoBehaviour
{
    /// <summary>
    /// Set by the first call to Play and never cleared.
    /// </summary>
    private bool activated = false;
    public ParticleSystem particleSystem;
    public BoxCollider explossionCollider;
    public MineTrapAc mineTrapAc;
    public Renderer sandCubeRenderer;
    /// <summary>
    /// True only during the first frame after SetTNT, when OnTriggerEnter uses the pushing form of
    /// Hit.
    /// </summary>
    private bool explosiveForce = true;
    /// <summary>
    /// Chunk coordinates whose meshes are marked dirty when the explosion ends; CheckList adds each
    /// chunk only once.
    /// </summary>
    List<Vector3i> list = new List<Vector3i>();
    /// <summary>
    /// Block positions to turn into air. The same position can be queued more than once; the second
    /// time it is already air, so only the water check runs again.
    /// </summary>
    List<Vector3i> list2 = new List<Vector3i>();
    /// <summary>
    /// Block positions that survive the blast but take crack damage.
    /// </summary>
    List<Vector3i> list3 = new List<Vector3i>();
    /// <summary>
    /// A default DataBlock, written into cleared positions as air.
    /// </summary>
    DataBlock prazdny ;

    public GameObject _smallCube;

    static Dictionary<string, int> gw;

    private void Awake()
    {
        prazdny = new DataBlock();
        // Starts the polling loop that sets off the mine when certain blocks stay above it.
        StartCoroutine(IsFucklaNadTNT());
    }

    public void SetTNT(Vector3i pos)
    {
        #region explosion effect

        // Scans the 5x5x5 cube around pos and skips pos itself.
        for (int k = pos.y - 2; k <= (pos.y + 2); k++)
        {
            for (int i = pos.x - 2; i <= (pos.x + 2); i++)
            {
                for (int j = (pos.z - 2); j <= (pos.z + 2); j++)
                {
                    if (new Vector3(i,k,j) == pos)
                    {
                        continue;
                    }

                    // Squared distance: 1 for a face neighbour, up to 12 for a corner (2² + 2² +
                    // 2²).
                    float distMod = (pos - new Vector3(i, k, j)).sqrMagnitude;

                    float random = UnityEngine.Random.Range(2f, 12f);

                    // A block is reached when a roll in [2, 12] beats its squared distance. Face
                    // neighbours are always reached; corners never are, because the roll cannot
                    // exceed 12.
                    if (random > distMod)
                    {

                        DataBlock bl = Map.instance.GetBlock(i, k, j);
                        float blockHP = bl.block ? bl.block.hp : 0f;

                        // Blocks at height 0, fluids and air are never touched.
                        if (k > 0 && !bl.IsFluid() && !bl.IsEmpty())
                        {
                            // A block is destroyed only when the roll also beats distance plus hp.
                            // For example, distMod 2 and hp 5 need a roll above 7; a lower roll
                            // sends the block to list3 to be cracked.
                            if (random > (distMod + blockHP))
                            {
                                // Blocks made of several parts also queue their partner: these IDs
                                // the block below, doors and stone lamps the block above, 425 and
                                // 493 the block along their direction, and beds and coffee tables
                                // the block against it.
                                if (bl.block.blockID == 224 || bl.block.blockID == 450)
                                {
                                    CheckList(i, k - 1, j);
                                    list2.Add(new Vector3i(i, k - 1, j));
                                }
                                else if (bl.block.IsDoor() || bl.block.IsStoneLamp())
                                {
                                    CheckList(i, k + 1, j);
                                    list2.Add(new Vector3i(i, k + 1, j));
                                }
                                else if (bl.block.blockID == 425 || bl.block.blockID == 493)
                                {
                                    CheckList(new Vector3i(i, k, j) + ToVector(bl.direction));
                                    list2.Add(new Vector3i(i, k, j) + ToVector(bl.direction));
                                }
                                else if (bl.block.IsBed() || bl.block.IsCoffeeTable())
                                {
                                    CheckList(new Vector3i(i, k, j) - ToVector(bl.direction));
                                    list2.Add(new Vector3i(i, k, j) - ToVector(bl.direction));
                                }
                                CheckList(i, k, j);
                                list2.Add(new Vector3i(i, k, j));
                                if (bl.block && bl.block.blockID == 324)
                                {
                                    // Chain reaction: another mine at this position is found by
                                    // its object name and set off after a short random delay,
                                    // unless its MineTrapAc is already on.
                                    UnityEngine.GameObject mt = GameObject.Find("Mine Trap Active#" + i + "#" + k + "#" + j);
                                    if (mt && mt.transform.childCount > 0 && !mt.GetComponent<MineTrapAc>().on)
                                    {
                                        mt.transform.GetChild(0).GetComponent<MineTrap>().Play(UnityEngine.Random.Range(0.2f, 0.4f));
                                    }
                                }
                                else if (bl.block && bl.block.blockID == 215)
                                {
                                    UnityEngine.GameObject eb = GameObject.Find("Explosive Block#" + i + "#" + k + "#" + j);
                                    if (eb && eb.transform.childCount > 0 && !eb.GetComponent<ExplosiveBlockAc>().on)
                                    {
                                        eb.transform.GetChild(0).GetComponent<ExplosiveBlock>().Play(UnityEngine.Random.Range(0.2f, 0.4f));
                                    }
                                }
                            }
                            else
                            {
                                CheckList(i, k, j);
                                list3.Add(new Vector3i(i, k, j));
                            }
                        }
                    }

                }
            }
        }
        particleSystem.Play();
        // The int Range excludes 2, so the clip is 67 or 68.
        Sound.Play(Sound.clip[67 + UnityEngine.Random.Range(0, 2)], gameObject.transform.position, 100f);
        // Cracking runs first; Rebuild2 then hands over to Rebuild.
        StartCoroutine(Rebuild2(pos));
        #endregion
    }

    private IEnumerator Rebuild()
    {
        // Waiting for the end of the frame puts each batch in its own frame.
        yield return new WaitForEndOfFrame();

        Map map = Map.instance;

        // At most ten blocks per frame. The block being handled is always at index 0 and is
        // removed at the end of its step.
        int count = Mathf.Min(10, list2.Count);

        for (int i = 0; i < count; i++)
        {

            Block block = map.GetBlock(list2[0]).block;

            if (block)
            {
                block.OnBlockDestroy(list2[0]);

                // notify neighbours
                foreach (Vector3i to in Vector3i.directions)
                {
                    // Neighbours that are queued for destruction too are not notified.
                    if (list2.Contains(list2[0] + to))
                    {
                        continue;
                    }

                    Block bl = map.GetBlock(list2[0] + to).block;

                    if (bl)
                    {
                        bl.OnNeighborBlockChanged(list2[0] + to, list2[0]);
                    }
                }

                // set block to dataByte = 0 aka air
                map.SetBlock(list2[0], prazdny);

                // Light is removed unless the block below is also queued and still solid.
                if (!list2.Contains(list2[0] + Vector3i.down) || !map.GetBlock(list2[0] + Vector3i.down).block)
                {
                    SunLightComputer.RemoveBlock(SunLightmap.instance, map, list2[0]);
                    GlowLightComputer.RemoveBlock(GlowLightmap.instance, map, list2[0]);
                }

            }

            // In survival, ordinary blocks may drop a small cube; GameObjectBlock entries drop
            // nothing here.
            if (GameManager.survival)
            {
                if (block && !(block is GameObjectBlock))
                {
                    SmallCube(block, list2[0]);
                }
            }

            // Positions at height 21 or lower are checked for water flowing in.
            if (list2[0].y <= 21)
            {
                StartCoroutine(Builder.instance.CheckForAddingWater(true, list2[0], map));
            }

            list2.RemoveAt(0);
        }

        // Restarting the coroutine handles the next batch in the next frame.
        if (list2.Count > 0)
        {
            StartCoroutine(Rebuild());
        }
        else
        {
            if (!GameManager.survival)
            {
                // Outside survival, the used TNT is given back and every inventory's count is
                // updated.
                Inventory.pocetTNT++;

                foreach (Inventory inv in Inventory.instances.Values.Cast<Inventory>().ToArray())
                {
                    inv.SetTNT(Inventory.pocetTNT);
                }
            }

            // The mine's own block is cleared last, using the lighter rebuild.
            MapBuilder.SetBlockAndRebuildLite(Map.instance, Vector3i.Floor(transform.position), prazdny);

            if ((int)transform.position.y <= 21)
            {
                StartCoroutine(Builder.instance.CheckForAddingWater(true, Vector3i.V3ToV3i(transform.position), Map.instance));
            }

            // Each recorded chunk is marked dirty once, so meshes rebuild after all the changes
            // rather than once per block.
            for (int i = 0; i < list.Count; i++)
            {
                Chunk ch = Map.instance.grid.Get(list[i].x, list[i].y, list[i].z);

                if (ch != null)
                {
                    ch.GetChunkRendererInstance().SetDirty();
                }
            }
        }
    }

    private IEnumerator Rebuild2(Vector3 pos)
    {
        yield return new WaitForEndOfFrame();

        int count = Mathf.Min(10, list3.Count);

        for (int i = 0; i < count; i++)
        {

            // Squared distance, used as a divisor below. It is at least 1, because pos itself is
            // never queued.
            float dist = (pos - list3[0]).sqrMagnitude;
            DataBlock bl = Map.instance.GetBlock(list3[0]);

            if (list3[0].y > 0 && !bl.IsFluid() && !bl.IsEmpty() && bl.block.canPuklina)
            {
                // data holds the crack level. An already cracked block loses a random amount of up
                // to data / dist; for example, data 12 and dist 4 lose up to 3.
                if (bl.data > 0)
                {
                    bl.data = (byte)(bl.data - UnityEngine.Random.Range(0, (float)bl.data / dist));
                }
                else
                {
                    // An uncracked block gets a crack level scaled to 15 from its remaining hp.
                    // For example, hp 10, dist 4 and a roll of 1.5 give 15 / 10 * 8.5 = 12.75,
                    // stored as 12.
                    bl.data = (byte)(15f / bl.block.hp * (bl.block.hp - UnityEngine.Random.Range(0, bl.block.hp / dist)));
                }

                // A crack level of zero means the block breaks, so it joins list2 instead of being
                // written back.
                if (bl.data <= 0)
                {
                    list2.Add(list3[0]);
                }
                else
                {
                    Map.instance.SetBlock(list3[0], bl);
                }
            }

            list3.RemoveAt(0);
        }

        if (list3.Count > 0)
        {
            StartCoroutine(Rebuild2(pos));
        }
        else
        {
            // Rebuild starts only after all the cracking, so blocks broken here are destroyed
            // along with the rest.
            StartCoroutine(Rebuild());
        }
    }

    private void CheckList(int x, int y, int z)
    {
        // Integer division and remainder by 16 give chunk and local coordinates; for example, x 33
        // is chunk 2, local 1.
        Vector3i currentChunk = new Vector3i((x / 16), (y / 16), (z / 16));
        Vector3i posInChunk = new Vector3i((x % 16), (y % 16), (z % 16));

        if (!list.Contains(currentChunk))
        {
            list.Add(currentChunk);
        }
        // A block on a chunk face also changes the mesh of the chunk next to it, so that chunk is
        // recorded too: local 0 adds the lower neighbour and local 15 the upper one.
        if (posInChunk.x == 0)
        {
            if (!list.Contains(currentChunk - Vector3i.right))
            {
                list.Add(currentChunk - Vector3i.right);
            }
        }
        if (posInChunk.y == 0)
        {
            if (!list.Contains(currentChunk - Vector3i.up))
            {
                list.Add(currentChunk - Vector3i.up);
            }
        }
        if (posInChunk.z == 0)
        {
            if (!list.Contains(currentChunk - Vector3i.forward))
            {
                list.Add(currentChunk - Vector3i.forward);
            }
        }
        if (posInChunk.x == 15)
        {
            if (!list.Contains(currentChunk + Vector3i.right))
            {
                list.Add(currentChunk + Vector3i.right);
            }
        }
        if (posInChunk.y == 15)
        {
            if (!list.Contains(currentChunk + Vector3i.up))
            {
                list.Add(currentChunk + Vector3i.up);
            }
        }
        if (posInChunk.z == 15)
        {
            if (!list.Contains(currentChunk + Vector3i.forward))
            {
                list.Add(currentChunk + Vector3i.forward);
            }
        }
    }

    public void Play(float time)
    {
        // Any further call after the first is ignored, so a held detonate key or a chain cannot
        // set it off twice before mineTrapAc.on is raised.
        if (activated)
        {
            return;
        }
        activated = true;
        StartCoroutine(Eplosion(time));
    }

    private IEnumerator Eplosion(float time)
    {
        yield return new WaitForSeconds(time);
        // Raising the flag first stops MineTrapOn and other explosions from setting this mine off
        // again.
        mineTrapAc.on = true;
        sandCubeRenderer.enabled = false;
        explossionCollider.enabled = true;
        SetTNT(Vector3i.Floor(transform.position));
        // For one frame the collider is at full size and explosiveForce is true, so OnTriggerEnter
        // applies the pushing hit. After that the collider shrinks to a unit box and hits no
        // longer push.
        yield return 0;
        explosiveForce = false;
        explossionCollider.size = Vector3.one;
        Destroy(gameObject, 3f);
    }

    private void SmallCube(Block block, Vector3i pos)
    {
        if (block.canBeDamaged)
        {
            // pravdepZiskaniaNovehoItemu acts as a probability, compared against a roll in [0, 1].
            if (UnityEngine.Random.value <= block.pravdepZiskaniaNovehoItemu)
            {
                // The offsets on x and z are 0.25, 0.5 or 0.75, because the int Range excludes 4.
                GameObject SmallCube = Instantiate(_smallCube, pos + new Vector3(0.25f * UnityEngine.Random.Range(1, 4), 0.25f, 0.25f * UnityEngine.Random.Range(1, 4)), new Quaternion(0, 0, 0, 0)) as GameObject;
                // The dropped cube carries newItem when the block defines one, and the block
                // itself otherwise.
                if (block.newItem)
                {
                    SmallCube.GetComponent<SmallCubeCollision>().block = block.newItem;
                }
                else
                {
                    SmallCube.GetComponent<SmallCubeCollision>().block = block;
                }
            }
        }
    }

    private void OnTriggerEnter(Collider coll)
    {
        // Blast damage applies only in survival.
        if (!GameManager.survival)
        {
            return;
        }
        Vector3 closestPoint = coll.ClosestPointOnBounds(gameObject.transform.position);
        // Damage is 30 divided by one plus the distance to the target's bounds: touching gives 30,
        // and 2 units away gives 10.
        float distanceMod = 1f + Vector3.Distance(closestPoint, this.gameObject.transform.position);

        IDamegable _IDamegable = coll.gameObject.GetComponent<IDamegable>();
        if (_IDamegable != null)
        {
            #region specialny Hit ak sa dostane k NPC na ostrove, kde sa NPC daju zranit
            // Hitting certain NPC tags on island 8, 18 or 47 sets their attack flags, but only
            // when HintManager.ShowHint with the given id returns false.
            switch (coll.transform.tag)
            {
                case "mob":
                    {
                        if (GameManager.GetIslandID() == 8 && !VillagerAI.Utok && !HintManager.instance.ShowHint(24))
                        {
                            VillagerAI.Utok = true;
                            VillagerGenerator.instance.Spawn(true);
                        }
                    }
                    break;
                case "villager":
                    {
                        if (GameManager.GetIslandID() == 8 && !VillagerAI.Utok && !HintManager.instance.ShowHint(24))
                        {
                            VillagerAI.Utok = true;
                            VillagerGenerator.instance.Spawn(true);
                        }
                    }
                    break;
                case "trader0":
                    {
                        if (GameManager.GetIslandID() == 8 && !VillagerAI.Utok && !HintManager.instance.ShowHint(24))
                        {
                            VillagerAI.Utok = true;
                            VillagerGenerator.instance.Spawn(true);
                        }
                    }
                    break;
                case "trader3":
                    {
                        if (GameManager.GetIslandID() == 18 && !TraderAI18.Utok && !HintManager.instance.ShowHint(38))
                        {
                            TraderAI18.Utok = true;
                        }
                    }
                    break;
                case "aztecBuilder":
                    {
                        if (GameManager.GetIslandID() == 47 && !HintManager.instance.ShowHint(47))
                        {
                            AztecAI.Utok2 = true;
                            AztecGate.instance.ZatvorBranu();
                        }
                        else if (GameManager.GetIslandID() != 47 && !HintManager.instance.ShowHint(46))
                        {
                            AztecAI.Utok = true;
                            AztecGate.instance.ZatvorBranu();
                        }
                    }
                    break;
                case "aztecArcher":
                    {
                        if (GameManager.GetIslandID() == 47 && !HintManager.instance.ShowHint(47))
                        {
                            AztecAI.Utok2 = true;
                            AztecGate.instance.ZatvorBranu();
                        }
                        else if (GameManager.GetIslandID() != 47 && !HintManager.instance.ShowHint(46))
                        {
                            AztecAI.Utok = true;
                            AztecGate.instance.ZatvorBranu();
                        }
                    }
                    break;
                case "aztecShaman":
                    {
                        if (GameManager.GetIslandID() == 47 && !HintManager.instance.ShowHint(47))
                        {
                            AztecAI.Utok2 = true;
                            AztecGate.instance.ZatvorBranu();
                        }
                        else if (GameManager.GetIslandID() != 47 && !HintManager.instance.ShowHint(46))
                        {
                            AztecAI.Utok = true;
                            AztecGate.instance.ZatvorBranu();
                        }
                    }
                    break;
                case "aztecVillager":
                    {
                        if (GameManager.GetIslandID() == 47 && !HintManager.instance.ShowHint(47))
                        {
                            AztecAI.Utok2 = true;
                            AztecGate.instance.ZatvorBranu();
                        }
                        else if (GameManager.GetIslandID() != 47 && !HintManager.instance.ShowHint(46))
                        {
                            AztecAI.Utok = true;
                            AztecGate.instance.ZatvorBranu();
                        }
                    }
                    break;
                default:
                    break;
            }
            #endregion

            // During the first frame the hit carries a push from just below the mine; later hits
            // only deal damage.
            if (explosiveForce)
            {
                _IDamegable.Hit(30 / distanceMod, this.gameObject.transform.position + (Vector3.down * 0.5f), 1, 1500, 4f);
            }
            else
            {
                _IDamegable.Hit(30 / distanceMod, 1);
            }
        }
        else
        {
            // Objects without IDamegable are hurt only if they are the player or the pet.
            if (coll.transform.tag == "Player")
            {
                coll.gameObject.GetComponent<Stats>().HPMinus(30 / distanceMod, this.gameObject.transform.position);
            }
            else if (coll.transform.tag == "mojaOpica")
            {
                UnityEngine.Object.FindObjectOfType<PetAI>().Hit(Inventory.petId, coll.gameObject, 30f / distanceMod, 1);
            }
        }
    }

    private void CheckList(Vector3i vec3i)
    {
        CheckList(vec3i.x, vec3i.y, vec3i.z);
    }

    private static Vector3i ToVector(BlockDirection dir)
    {
        // Only the four horizontal directions give an offset. Any other direction gives zero, so
        // the partner lookup in SetTNT lands on the block itself.
        if (dir == BlockDirection.LEFT)
        {
            return Vector3i.left;
        }
        if (dir == BlockDirection.RIGHT)
        {
            return Vector3i.right;
        }
        if (dir == BlockDirection.BACKWARD)
        {
            return Vector3i.back;
        }
        if (dir == BlockDirection.FORWARD)
        {
            return Vector3i.forward;
        }
        return Vector3i.zero;
    }

    private IEnumerator IsFucklaNadTNT()
    {

        // The block above is checked every 2.5 seconds.
        yield return new WaitForSeconds(2.5f);

        DataBlock db = Map.instance.GetBlock(Vector3i.Floor(transform.position + Vector3.up));

        // Block 15 or 63 above the mine raises the counter. After more than three checks in a row,
        // about ten seconds, the mine goes off almost at once and polling stops. Any other block
        // resets the count to zero.
        if (db.BlockID == 15 || db.BlockID == 63)
        {
            fucklaNadTNTTimer++;
            if (fucklaNadTNTTimer > 3)
            {
                Play(0.01f);
            }
            else
            {
                StartCoroutine(IsFucklaNadTNT());
            }
        }
        else
        {
            fucklaNadTNTTimer = 0;
            StartCoroutine(IsFucklaNadTNT());
        }
    }
    /// <summary>
    /// How many checks in a row have found one of those blocks above.
    /// </summary>
    private int fucklaNadTNTTimer;
}
