/*
 * Drives the crafting, furnace, chest, trader and creative panels of the inventory, and answers
 * lookups about what the player carries. OpenCrafting flips `crafting` for a panel type kept in
 * `typ`. On close it returns or drops the panel's slots. On open it loads them, then calls
 * StartCrafting. StartCrafting reads the grid slots, asks a recipe object for a match and fills
 * the result slot, leaving `sub`, `palivoSub` and `itemSub` for VyberNovehoItemu to use when the
 * result is taken. Fixed ranges of `items` belong to each panel: 40–44 for the 2x2 grid and its
 * result, 50–59 for the table, 60–63 for the furnace, 64–73 for the chest and 74–89 for the
 * trader.
 */
using System;
using System.Globalization;
using UnityEngine;

public partial class Inventory : MonoBehaviour
{
    /// <summary>
    /// Builds block-ID and count grids for the current `typ`, then writes the matched recipe into
    /// that panel's result slot. The amount is k times `sub`, where k is the number of whole crafts
    /// the grid holds. Trader type 4 only syncs trader slots and never reaches the recipe step.
    /// </summary>
    private void StartCrafting()
    {
        int nx = 0, ny = 0;
        // Grid size per type: 0 is 2x2, 1 is 3x3 and 2 is 3x1. Any type not listed, such as the
        // chest (3), returns here without touching a result slot.
        switch (typ)
        {
            case 0:
                nx = 2;
                ny = 2;
                break;
            case 1:
                nx = 3;
                ny = 3;
                break;
            case 2:
                nx = 3;
                ny = 1;
                break;
            case 4:
                // Slots 74–81 map to offers 0–7, and each is paired with the slot 8 higher. For
                // example, slot 76 is offer 2 and pairs with slot 84.
                if (tmpSelectedItem >= 74 && tmpSelectedItem < 82)
                {
                    int offer = tmpSelectedItem - 74;
                    int unlockedCount = trader.GetComponent<Trader>().IsUnLocked(offer);
                    // When IsUnLocked returns 0 the paired slot is emptied. Otherwise its count is
                    // set to the returned value before OdomkniZamkni is called with 0.
                    if (unlockedCount == 0)
                    {
                        RemoveItem(tmpSelectedItem + 8);
                    }
                    else
                    {
                        items[tmpSelectedItem + 8].count = unlockedCount;
                        ShowItemInInventory(tmpSelectedItem + 8, true);
                        trader.GetComponent<Trader>().OdomkniZamkni(offer, 0);
                    }
                    trader.GetComponent<Trader>().Kupa(offer);
                }
                else if (tmpSelectedItem >= 82 && tmpSelectedItem < 90)
                {
                    // Slots 82–89 pass their own count to OdomkniZamkni for offer 0–7.
                    int offer = tmpSelectedItem - 82;
                    trader.GetComponent<Trader>().OdomkniZamkni(offer, items[tmpSelectedItem].count);
                }
                // Resets `sub` so that a later division in VyberNovehoItemu does not use a value
                // left by an earlier recipe.
                sub = 1;
                return;
            default:
                return;
        }
        // cislo holds block IDs and pocet holds counts, both indexed [x, y] with x running along a
        // row.
        int[,] cislo = new int[nx, ny];
        int[,] pocet = new int[nx, ny];
        if (typ == 0)
        {
            // An empty slot is recorded as ID -1.
            cislo[0, 0] = items[40].block ? items[40].block.blockID : -1; pocet[0, 0] = items[40].count;
            cislo[1, 0] = items[41].block ? items[41].block.blockID : -1; pocet[1, 0] = items[41].count;
            cislo[0, 1] = items[42].block ? items[42].block.blockID : -1; pocet[0, 1] = items[42].count;
            cislo[1, 1] = items[43].block ? items[43].block.blockID : -1; pocet[1, 1] = items[43].count;
        }
        else if (typ == 1)
        {
            cislo[0, 0] = items[50].block ? items[50].block.blockID : -1; pocet[0, 0] = items[50].count;
            // A Bucket in this cell with hp below 100 is recorded as count 0. A zero count is
            // skipped when k is computed below.
            cislo[1, 0] = items[51].block ? items[51].block.blockID : -1; pocet[1, 0] = items[51].block && items[51].block.name.EndsWith("Bucket") && items[51].hp < 100 ? 0 : items[51].count;
            cislo[2, 0] = items[52].block ? items[52].block.blockID : -1; pocet[2, 0] = items[52].count;
            cislo[0, 1] = items[53].block ? items[53].block.blockID : -1; pocet[0, 1] = items[53].count;
            cislo[1, 1] = items[54].block ? items[54].block.blockID : -1; pocet[1, 1] = items[54].count;
            cislo[2, 1] = items[55].block ? items[55].block.blockID : -1; pocet[2, 1] = items[55].count;
            cislo[0, 2] = items[56].block ? items[56].block.blockID : -1; pocet[0, 2] = items[56].count;
            cislo[1, 2] = items[57].block ? items[57].block.blockID : -1; pocet[1, 2] = items[57].count;
            cislo[2, 2] = items[58].block ? items[58].block.blockID : -1; pocet[2, 2] = items[58].count;
        }
        else if (typ == 2)
        {
            // Slots 60 and 61 are the furnace inputs, and slot 62 is read further down as fuel,
            // divided by palivoSub.
            cislo[0, 0] = items[60].block ? items[60].block.blockID : -1; pocet[0, 0] = items[60].count;
            cislo[1, 0] = items[61].block ? items[61].block.blockID : -1; pocet[1, 0] = items[61].count;
            cislo[2, 0] = items[62].block ? items[62].block.blockID : -1; pocet[2, 0] = items[62].count;
            furnace.transform.GetChild(1).gameObject.SetActive(false);
            Vector3i temp = Vector3i.Floor(furnacepos);
            // The furnace object in the world is found by name, built from the floored furnacepos
            // as "Furnace#x#y#z". It is told whether any fuel is present.
            GameObject.Find("Furnace#" + temp.x + "#" + temp.y + "#" + temp.z).GetComponentInChildren<FurnanceControl>().SetFurnanceActive2(pocet[2, 0] > 0);
        }
        CrItems vzor = new CrItems(cislo, pocet);
        VzItem novy;
        // The 2x2 and 3x3 grids share craftingObj, and the furnace uses furnaceObj. A null result
        // means no recipe matched.
        if (typ == 0 || typ == 1) novy = craftingObj.Craft(vzor); else if (typ == 2) novy = furnaceObj.Craft(vzor); else novy = null;
        if (novy != null)
        {
            Block b = BlockSet.instance.GetBlock(novy.newID);
            // k starts at int.MaxValue and shrinks to the smallest nonzero count. For example,
            // counts 3, 5, 0 and 2 give k = 2.
            int k = int.MaxValue;
            palivoSub = novy.palivocount;
            itemSub = novy.itemCount;
            if (typ == 0 || typ == 1)
            {
                for (int i = 0; i < 3; i++)
                    for (int j = 0; j < 3; j++)
                        if (vzor.count[i, j] < k && vzor.count[i, j] != 0) k = vzor.count[i, j];
            }
            else if (typ == 2)
            {
                // Only the two furnace inputs set k. Fuel then caps it with integer division:
                // inputs 6 and 4, fuel 5 and palivoSub 2 give k = min(4, 5/2) = 2.
                for (int i = 0; i < 2; i++)
                    if (vzor.count[i, 0] < k && vzor.count[i, 0] != 0) k = vzor.count[i, 0];
                if (k > pocet[2, 0] / palivoSub) k = pocet[2, 0] / palivoSub;
                // Burn time is k * palivoSub * 4, scaled down with player level. InverseLerp maps
                // level 1 to 0 and level 35 or above to 1, so the factor runs from 1 down to 0.1.
                // For example, k = 2, palivoSub = 2 and level 18 give 16 * 0.55 = 8.8.
                palivoTimer = k * palivoSub * 4 * (1f - Mathf.InverseLerp(1f, 35f, UnityEngine.Object.FindObjectOfType<Level>().level) * 0.9f);
                // max and val both take the timer, so the bar starts full.
                furnace.transform.GetChild(0).GetComponent<Bar>().max = furnace.transform.GetChild(0).GetComponent<Bar>().val = palivoTimer;
                // Smoke is spawned only when no object tagged furnaceSmoke exists, so reopening
                // does not stack emitters.
                if (GameObject.FindGameObjectsWithTag("furnaceSmoke").Length == 0) Instantiate(furnaceSmoke, furnacepos, Quaternion.identity);
                Vector3i temp = Vector3i.Floor(furnacepos);
                GameObject.Find("Furnace#" + temp.x + "#" + temp.y + "#" + temp.z).GetComponentInChildren<FurnanceControl>().SetFurnanceActive(true);
            }
            // `sub` is the output per craft. VyberNovehoItemu divides the taken amount by it to
            // find how many crafts to consume.
            sub = novy.newcount;
            if (typ == 0)
            {
                // The result slot is cleared instead of filled when bag, oblecenie, ibaBuranie or
                // Lantern blocks would be made more than once. It is also cleared for a single bag
                // when bag_int is not above `bag`, when bagInInv is set, or when the table result
                // slot 59 already holds a bag.
                if ((k > 1 && (b.bag || b.oblecenie || b.ibaBuranie || (b.ostatne && b.name == "Lantern"))) || (k == 1 && b.bag && (b.bag_int <= bag || bagInInv || (items[59].block && items[59].block.bag))))
                {
                    RemoveItem(44);
                }
                else
                {
                    // The sound plays only when the result block or k changed, so re-running this
                    // method on an unchanged grid stays silent.
                    if (b != items[44].block || k != items[44].count) Sound.Play(Sound.clip[column], (Sound.LISTENER)(playerGP ? 0 : 1));
                    // The amount is capped at 100. For example, k = 3 and sub = 4 give 12, while k
                    // = 30 gives 100. Blocks that are ibaBuranie and voda start at hp 0.
                    items[44] = new Item(b, Mathf.Min(100, k * sub), (b.ibaBuranie && b.voda) ? 0f : b.hp);
                    ShowItemInInventory(44, true);
                }
            }
            else if (typ == 1)
            {
                // Mirrors the 2x2 case, with the bag check reading slot 44 instead of slot 59.
                if ((k > 1 && (b.bag || b.oblecenie || b.ibaBuranie || (b.ostatne && b.name == "Lantern"))) || (k == 1 && b.bag && (b.bag_int <= bag || bagInInv || (items[44].block && items[44].block.bag))))
                {
                    RemoveItem(59);
                }
                else
                {
                    if (b != items[59].block || k != items[59].count) Sound.Play(Sound.clip[column], (Sound.LISTENER)(playerGP ? 0 : 1));
                    items[59] = new Item(b, Mathf.Min(100, k * sub), (b.ibaBuranie && b.voda) ? 0f : b.hp);
                    ShowItemInInventory(59, true);
                }
            }
            else if (typ == 2)
            {
                // The furnace applies only the k > 1 restriction, with no single-bag check.
                if ((k > 1 && (b.bag || b.oblecenie || b.ibaBuranie || (b.ostatne && b.name == "Lantern"))))
                {
                    RemoveItem(63);
                }
                else
                {
                    if (b != items[63].block || k != items[63].count) Sound.Play(Sound.clip[column], (Sound.LISTENER)(playerGP ? 0 : 1));
                    // The furnace result takes the lower of the recipe hp and the block's own hp.
                    items[63] = new Item(b, Mathf.Min(100, k * sub), (b.ibaBuranie && b.voda) ? 0f : (novy.hp < b.hp ? novy.hp : (b.hp)));
                    ShowItemInInventory(63, true);
                }
            }
            HintsInventory(b.name);
        }
        else if (typ == 0 && items[44].block)
        {
            RemoveItem(44);
            sub = 1;
        }
        else if (typ == 1 && items[59].block)
        {
            RemoveItem(59);
            sub = 1;
        }
        else if (typ == 2 && items[63].block)
        {
            RemoveItem(63);
            sub = 1;
        }
        else sub = 1;
    }

    /// <summary>
    /// Hints appear only in survival. The Plank/Stick test stands outside the else-if chain, so a
    /// name containing both "Plank" and "Wood" shows two hints.
    /// </summary>
    private void HintsInventory(string name)
    {
        if (GameManager.survival)
        {
            if (name.Contains("Plank") || name.Contains("Stick")) HintManager.instance.ShowHint(14);
            if (name == "String") HintManager.instance.ShowHint(13);
            else if (name == "Pig Leather") HintManager.instance.ShowHint(4);
            else if (name.Contains("Wood")) HintManager.instance.ShowHint(5);
            else if (name.Contains("Leaf")) HintManager.instance.ShowHint(15);
            else if (name == "Coconut") HintManager.instance.ShowHint(16);
            else if (name == "Fishing Rod") HintManager.instance.ShowHint(43);
        }
	}
    /// <summary>
    /// `count` is how many result items were taken. Integer division by `sub` gives the number of
    /// crafts; for example, 8 taken with sub 4 removes 2 from each occupied grid slot. The furnace
    /// instead removes itemSub[i,0] times that number per input and palivoSub times it from fuel.
    /// </summary>
    private void VyberNovehoItemu(int count)
    {
        Statistika videc = UnityEngine.Object.FindObjectOfType<Statistika>();
        int pocet = count / sub;
        if (typ == 0)
        {
            // The result block is reported before the grid is emptied, while slot 44 still
            // reflects the finished recipe.
            craftingScreen.CraftItem(items[44].block.blockID);
            videc.OnCrafting(items[44].block.name);
            for (int i = 0; i < 4; i++) if (items[40 + i].block) RemoveItem(40 + i, pocet);
            videc.OnCrafting("crafting", pocet);
        }
        else if (typ == 1)
        {
            craftingScreen.CraftItem(items[59].block.blockID);
            videc.OnCrafting(items[59].block.name);
            for (int i = 0; i < 9; i++) if (items[50 + i].block) RemoveItem(50 + i, pocet);
            videc.OnCrafting("crafting", pocet);
        }
        else if (typ == 2)
        {
            craftingScreen.CraftItem(items[63].block.blockID);
            furnace.transform.GetChild(1).gameObject.SetActive(false);
            // Index 2 (slot 62) is the fuel slot, so it uses palivoSub rather than itemSub.
            for (int i = 0; i < 3; i++) if (items[60 + i].block) { if (i < 2) RemoveItem(60 + i, itemSub[i, 0] * pocet); else RemoveItem(60 + i, palivoSub * pocet); }
            videc.OnCrafting("furnace", pocet);
        }
    }

    /// <summary>
    /// Serialises occupied slots as comma-separated "slot#name#count#hp" entries. hp is written in
    /// the invariant culture, so the decimal separator is always '.'. For example, slot 3 holding
    /// 12 of a block named X with hp 0.5 becomes "3#X#12#0.5".
    /// </summary>
    public string GetInventory(bool survival)
    {
        string st = string.Empty;
        int end = survival ? 43 : column;
        for (int i = 0; i < end; i++)
        {
            // Indexes below 40 map to themselves, and later ones step by two from 45. With
            // survival's end of 43, i = 40, 41 and 42 read slots 45, 47 and 49.
            int j = i < 40 ? i : 45 + (i - 40) * 2;
            if (items[j].block)
            {
                if (st.Length > 0) st += ",";
                st += j + "#" + items[j].block.name + "#" + items[j].count + "#" + items[j].hp.ToString(CultureInfo.InvariantCulture);
            }
        }
        // Outside survival, a non-empty string gets a trailing comma.
        if (!survival) { if (st.Length > 0) st += ","; }
        return st;
    }
    /// <summary>
    /// Shows the backpack model with the texture for `bag`. A `bag` of -1 hides it and clears the
    /// texture.
    /// </summary>
    private void DajBagNaChribet()
    {
        if (backpack)
        {
            if (bag > -1) backpackMat.mainTexture = backpackTextures[bag];
            else backpackMat.mainTexture = null;
            backpack.SetActive(bag > -1);
        }
    }

    public void RemoveInventoryItems()
    {
        // The three tests are independent, so bag 2 hides all three bag panels and bag 0 hides
        // only the first.
        if (bag > -1) localInventory0.SetActive(false); if (bag > 0) localInventory1.SetActive(false); if (bag > 1) localInventory2.SetActive(false);
        // Every slot is cleared, including the panel, chest and trader ranges.
        for (int i = 0; i < items.Length; i++) this.RemoveItem(i);
        bag = -1; DajBagNaChribet();
        lastDefTool = false;
        SetTool(null);
        SetSelectedItemName(string.Empty);
        builder.SetSelectedBlock(null);
        sinName = string.Empty; sinTimer = 0;
    }
    /// <summary>
    /// Multiplayer reset that clears only slots p through 6. p is 4 for mpmode 1, 3 for mpmode 2
    /// and otherwise 0, so mpmode 1 touches slots 4, 5 and 6. ibaBuranie, oblecenie, ostatne and
    /// sip items with a count above zero are dropped into the world before removal.
    /// </summary>
    public void RemoveInventoryItemsMP()
    {
        if (bag > -1) localInventory0.SetActive(false); if (bag > 0) localInventory1.SetActive(false); if (bag > 1) localInventory2.SetActive(false);
        int p = GameManager.mpmode == 1 ? 4 : (GameManager.mpmode == 2 ? 3 : 0);
        for (int i = 7, j = p; j < i; j++)
        {
            if (items[j].block && (items[j].block.ibaBuranie || items[j].block.oblecenie || items[j].block.ostatne || items[j].block.sip))
            {
                // The drop cell is the player's cell shifted by -1..1 on x and z, since the int
                // Random.Range upper bound is exclusive. It is then lifted to the first empty
                // height and offset by 0.25–0.75 inside the cell. The cube carries hp and count,
                // and newItem replaces the block unless it is a bed.
                if (items[j].count > 0) { Vector3i kocka = Vector3i.V3ToV3i(transform.position) + new Vector3i(UnityEngine.Random.Range(-1, 2), 0, UnityEngine.Random.Range(-1, 2)); kocka.y = Map.instance.GetHigherEmptyY(kocka); GameObject temp = Instantiate(_smallCube, new Vector3(kocka.x + 0.25f * UnityEngine.Random.Range(1, 4), kocka.y + 0.25f * UnityEngine.Random.Range(1, 4), kocka.z + 0.25f * UnityEngine.Random.Range(1, 4)), new Quaternion(0, 0, 0, 0)) as GameObject; temp.GetComponent<SmallCubeCollision>().hp = items[j].hp; temp.GetComponent<SmallCubeCollision>().count = items[j].count; if (items[j].block.newItem && !items[j].block.IsBed()) temp.GetComponent<SmallCubeCollision>().block = items[j].block.newItem; else temp.GetComponent<SmallCubeCollision>().block = items[j].block; }
                this.RemoveItem(j);
            }
            else this.RemoveItem(j);
        }
        bag = -1; DajBagNaChribet();
        lastDefTool = false;
        SetTool(null);
        SetSelectedItemName(string.Empty);
        builder.SetSelectedBlock(null);
        sinName = string.Empty; sinTimer = 0;
    }

    public int GetBags() { return bag; }
    public int GetLastSelectedItem() { return lastSelectedItem; }
    /// <summary>
    /// Toggles a panel. typ -1 closes whatever is open, and a repeated call with the open type
    /// closes it.
    /// </summary>
    public void OpenCrafting(int typ)
    {
        if (GameState.sleep) return;
        if (click) click = false;
        if (typ != -1) { builder.PoPauzeVystrel(); }
        if (rod) rod.GetComponent<Rod>().CheckNavijak();
        // Requests are ignored while the map generates, while paused or not playing, and when a
        // different non-zero panel is already open.
        if ((typ != -1) && ((crafting && this.typ != typ && typ != 0) || GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)) { kurzor.SetActive(false); return; }
        // A close request, or type 0 while the trader is open, reuses the open type for closing.
        // With nothing open it only hides the selector and cursor.
        if (typ == -1 || (typ == 0 && this.typ == 4 && crafting)) { if (crafting) { selector_2.SetActive(false); typ = this.typ; } else { selector_2.SetActive(false); kurzor.SetActive(false); return; } }
        if (typ == 3) Sound.Play(Sound.clip[61], (Sound.LISTENER)(playerGP ? 0 : 1));
        crafting = !crafting; GameState.SetCursor(GameState.IsPause || crafting);
        // crafting012 gains 1 for the gamepad player and 2 for the PC player and loses the same on
        // close, so both panels open gives 3.
        if (crafting) crafting012 += playerGP ? 1 : 2; else { crafting012 -= playerGP ? 1 : 2; kurzor.SetActive(false); }
        if (GameManager.survival)
        {
            if (!crafting)
            {
                if (movItem)
                {
                    // A cloned carried item is destroyed and its single unit returned to the slot
                    // it came from. A non-clone reference is just released.
                    if (movItem.transform.name.EndsWith("(Clone)")) { DestroyImmediate(movItem); items[tmpSelectedItem].count++; }
                    else movItem = null;
                    ShowItemInInventory(tmpSelectedItem, true); click = false;
                }
                int begin = 0, end = 0;
                Vector3i pos = Vector3i.Floor(transform.position + transform.forward * 5f);
                // The visible panel decides the slot range to empty. Closing the furnace also
                // stops its sounds and smoke and deactivates the furnace in the world.
                if (craftingInventory.activeSelf) { begin = 40; end = 44; }
                else if (craftingTable.activeSelf) { begin = 50; end = 59; }
                else if (furnace.activeSelf)
                {
                    begin = 60; end = 63;
                    GameObject[] furnaceSounds = GameObject.FindGameObjectsWithTag("furnaceSound");
                    for (int i = 0; i < furnaceSounds.Length; i++) { if (furnaceSounds[i]) Destroy(furnaceSounds[i]); }
                    GameObject[] furnaceSmokes = GameObject.FindGameObjectsWithTag("furnaceSmoke");
                    for (int i = 0; i < furnaceSmokes.Length; i++) { if (furnaceSmokes[i]) furnaceSmokes[i].GetComponent<ParticleEmitter>().maxEmission = 0f; }
                    Vector3i fpos = Vector3i.Floor(furnacepos);
                    GameObject.Find("Furnace#" + fpos.x + "#" + fpos.y + "#" + fpos.z).GetComponentInChildren<FurnanceControl>().SetFurnanceActive(false);
                }
                else if (trader.activeSelf) { begin = 74; end = 90; trader.GetComponent<Trader>().Close(-1, false); }
                else if (chest.activeSelf) { begin = 64; end = 74; }
                // Chest slots 64–73 are not emptied. They are copied back into the Chest component
                // in the else branch.
                if (begin < 64 || begin >= 74)
                {
                    for (int i = begin; i < end; i++)
                    {
                        // Trader offer slots are simply cleared and never returned to the player.
                        if (i >= 74 && i < 82)
                        {
                            RemoveItem(i);
                        }
                        else
                        {

                            int c = items[i].count; if (c > 0)
                            {
                                // Each pass tests a "-1#" add and then performs a "-2#" add, which
                                // returns the amount left over. A -1 return ends the loop, and the
                                // last non-negative leftover is restored below.
                                int newCount = c;
                                while (c > 0 && this.AddItemToInventoryTest("-1#" + items[i].block.name + "#" + c + "#0")) { c = this.AddItemToInventory("-2#" + items[i].block.name + "#" + c + "#" + items[i].hp.ToString(CultureInfo.InvariantCulture)); if (c > -1) newCount = c; };
                                if (c == -1) c = newCount;
                                if (c > 0)
                                {
                                    // Leftovers fall in a 5x5 cell area centred five units in
                                    // front of the player.
                                    Vector3i placePos = new Vector3i(pos.x - 2 + UnityEngine.Random.Range(0, 5), pos.y, pos.z - 2 + UnityEngine.Random.Range(0, 5));
                                    placePos.y = Map.instance.GetHigherEmptyY(placePos);
                                    GameObject temp = Instantiate(_smallCube, new Vector3(placePos.x + 0.25f * UnityEngine.Random.Range(1, 4), placePos.y + 0.25f * UnityEngine.Random.Range(1, 4), placePos.z + 0.25f * UnityEngine.Random.Range(1, 4)), new Quaternion(0, 0, 0, 0)) as GameObject;
                                    temp.GetComponent<SmallCubeCollision>().hp = items[i].hp;
                                    temp.GetComponent<SmallCubeCollision>().count = c;
                                    if (items[i].block.newItem && !items[i].block.IsBed()) temp.GetComponent<SmallCubeCollision>().block = items[i].block.newItem;
                                    else temp.GetComponent<SmallCubeCollision>().block = items[i].block;
                                }
                                this.RemoveItem(i);
                            }
                        }
                    }
                    // Recomputes the result slot now that the grid is empty; the trader is
                    // excluded.
                    if (typ != 4) StartCrafting();
                    // `crafting` is false here, so all four panels are hidden.
                    craftingInventory.SetActive(crafting); craftingTable.SetActive(crafting); furnace.SetActive(crafting); trader.SetActive(crafting);
                }
                else
                {
                    chest.SetActive(crafting);
                    GameObject cg = GameObject.Find(selectedChestName);
                    if (cg)
                    {
                        // Chest slot i - 64 receives panel slot i, writing the edited contents
                        // back.
                        for (int i = begin; i < end; i++) cg.GetComponent<Chest>().items[i - 64] = items[i];
                    }
                }
                selectedChestName = selectedCraftingTableName = selectedFurnaceName = string.Empty;
            }
            else
            {
                HintManager.DestroyHints();
                HintManager.DestroyHintsTV();
                this.typ = typ;
                if (typ == 0) craftingInventory.SetActive(crafting);
                else if (typ == 1) craftingTable.SetActive(crafting);
                else if (typ == 2)
                {
                    // The furnace bar is reset to an empty bar with max 10 until StartCrafting
                    // sets a real burn time.
                    furnace.transform.GetChild(0).GetComponent<Bar>().max = 10f;
                    furnace.transform.GetChild(0).GetComponent<Bar>().val = 0f;
                    furnace.transform.GetChild(0).GetComponent<Bar>().AddVal(0f);
                    furnace.transform.GetChild(1).gameObject.SetActive(false);
                    furnace.SetActive(crafting);
                }
                else if (typ == 3)
                {
                    chest.SetActive(crafting);
                    GameObject cg = GameObject.Find(selectedChestName);
                    // A chest missing from the scene is created from the name minus its first five
                    // characters, then looked up again.
                    if (!cg) { AddChest(selectedChestName.Substring(5)); cg = GameObject.Find(selectedChestName); }
                    // The chest's first `column` items are loaded into slots starting at 64.
                    for (int i = 0; i < column; i++) this.items[i + 40 + 24] = cg.GetComponent<Chest>().items[i];
                }
                else if (typ == 4)
                {
                    trader.SetActive(crafting);
                    trader.GetComponent<Trader>().Open(-1, false);
                }
            }
            kos.SetActive(crafting);
        }
        else
        {
            // Creative mode has no grids. It removes this player's temporary object and shows the
            // 1-based page label, arrows, and weather and time buttons.
            if (GameObject.Find("tmpobj" + (playerGP ? "gp" : "pc"))) DestroyImmediate(GameObject.Find("tmpobj" + (playerGP ? "gp" : "pc")));
            page.GetComponent<GUIText>().text = GetName.GetText("page") + " " + (creativeAktStrana + 1);
            page.SetActive(crafting);
            sipka_l.SetActive(crafting);
            sipka_r.SetActive(crafting);
            btnRain.SetActive(crafting);
            btnFog.SetActive(crafting);
            btnHourPlus.SetActive(crafting);
            btnHourMinus.SetActive(crafting);
            btnMinutesPlus.SetActive(crafting);
            btnMinutesMinus.SetActive(crafting);
            SetAlphaOnSipkaBtns();
        }
        ShowBag();
        if (!crafting)
        {
            // On close, every slot from `column` up is hidden and the previously selected hotbar
            // slot is reselected.
            for (int i = column; i < items.Length; i++) if (items[i].block) ShowItemInInventory(i, false);
            SetSelectedItem(lastSelectedItem);
        }
        else
        {
            // On open, only the slots belonging to the opened panel are shown. Type 0 shows
            // everything below 50; the others show the bag area below 40 plus their own range, and
            // the chest shows slots below `column` together with 64–73.
            for (int i = column; i < items.Length; i++) if (items[i].block) { if (typ == 0 && i < 50 || (typ == 1 && ((i < 40) || (i >= 50 && i < 60))) || (typ == 2 && ((i < 40) || (i >= 60 && i < 64))) || (typ == 3 && (i < column || (i >= 64 && i < 74))) || (typ == 4 && i < 40)) ShowItemInInventory(i, true); }
            if (typ != 4) StartCrafting();
        }
        GameObject camUi = GameObject.Find("CameraUI");
        if (camUi)
        {
            // The UI camera uses mask 32 while the GUI option or a panel is on, and 0 otherwise,
            // which draws nothing.
            camUi.GetComponent<Camera>().cullingMask = (Options1.instance.GUIOn || crafting) ? 32 : 0x0;
        }
    }
    /// <summary>
    /// With rain on, the button texture is enabled and child 0 hidden; with rain off the reverse
    /// applies.
    /// </summary>
    public void UpdateRainButton(bool rain)
    {
        wantRain = rain;
        if (wantRain)
        {
            btnRain.transform.GetChild(0).gameObject.SetActive(false);
            btnRain.GetComponent<GUITexture>().enabled = true;
        }
        else
        {
            btnRain.transform.GetChild(0).gameObject.SetActive(true);
            btnRain.GetComponent<GUITexture>().enabled = false;
        }
    }
    public void ShowLocalInventory(bool on)
    {
        for (int i = 0; i < column; i++) if (items[i].block) ShowItemInInventory(i, on);
        localInventory.SetActive(on);
        selector.SetActive(on);
        SetSelectedItemName(string.Empty);
    }
    private void ShowBag()
    {
        // The chest always shows the first bag panel and never the other two, whatever `bag` is.
        if (bag > -1 || typ == 3) localInventory0.SetActive(crafting);
        if (typ != 3)
        {
            if (bag > 0) localInventory1.SetActive(crafting);
            if (bag > 1) localInventory2.SetActive(crafting);
        }
    }
    /// <summary>
    /// Right increments the page before swapping, and left swaps before decrementing. This keeps
    /// each swap on the higher page, so moving back exactly undoes moving forward: from page 0 to 1
    /// and back, the same slots swap twice.
    /// </summary>
    public void CreativeSipka(bool right)
    {
        if (GameState.IsPause || !GameState.IsPlaying || GameManager.survival || click) return;
        if (GameObject.Find("tmpobj" + (playerGP ? "gp" : "pc"))) DestroyImmediate(GameObject.Find("tmpobj" + (playerGP ? "gp" : "pc")));
        if (right) { if (!GameManager.survival && crafting && VypinacGUI.vypni && creativeAktStrana < creativePocetStran) { Sound.Play(Sound.clip[30], (Sound.LISTENER)(playerGP ? 0 : 1)); creativeAktStrana++; CreativePrehodenie(); page.GetComponent<GUIText>().text = GetName.GetText("page") + " " + (creativeAktStrana + 1); } }
        else { if (!GameManager.survival && crafting && VypinacGUI.vypni && creativeAktStrana > 0) { Sound.Play(Sound.clip[30], (Sound.LISTENER)(playerGP ? 0 : 1)); CreativePrehodenie(); creativeAktStrana--; page.GetComponent<GUIText>().text = GetName.GetText("page") + " " + (creativeAktStrana + 1); } }
        SetAlphaOnSipkaBtns();
    }
    private void SetAlphaOnSipkaBtns()
    {
        ActiveBtn.Set(sipka_l, creativeAktStrana > 0);
        ActiveBtn.Set(sipka_r, creativeAktStrana < creativePocetStran);
    }
    private void CreativePrehodenie()
    {
        // Swaps the 30 visible creative slots with the current page's stored block. For example,
        // with `column` 10 and page 2 the swap pairs slots 10–39 with 70–99. On page 0, start
        // equals `column` and the swap changes nothing.
        int start = column + 30 * creativeAktStrana;
        for (int i = 0; i < 30; i++)
        {
            Item temp = items[column + i];
            items[column + i] = items[start + i];
            items[start + i] = temp;
            ShowItemInInventory(column + i, true);
        }
        SetSelectedItem(selectedItem);
    }

    /// <summary>
    /// Returns a code from 1 to 8 for the first arrow found by name and calls RemoveItem(i, false)
    /// on its slot, or returns 0. arrowdamage is updated for any sip block, even one whose name
    /// matches none of the eight.
    /// </summary>
    public int FindArrow(bool isArrow)
    {
        for (int i = 0; i < column; i = isArrow ? column : i + 1)
        {
            // With isArrow set, the loop checks only the selected slot and then ends.
            if (isArrow) i = selectedItem;
            if (items[i].block && items[i].block.sip)
            {
                arrowdamage = items[i].block.damage;
                if (items[i].block.name == "Diamond Arrow") { RemoveItem(i, false); return 1; }
                else if (items[i].block.name == "Silver Arrow") { RemoveItem(i, false); return 2; }
                else if (items[i].block.name == "Iron Arrow") { RemoveItem(i, false); return 3; }
                else if (items[i].block.name == "Gold Arrow") { RemoveItem(i, false); return 4; }
                else if (items[i].block.name == "Titanium Arrow") { RemoveItem(i, false); return 5; }
                else if (items[i].block.name == "Bone Arrow") { RemoveItem(i, false); return 6; }
                else if (items[i].block.name == "Stone Arrow") { RemoveItem(i, false); return 7; }
                else if (items[i].block.name == "Explosive Arrow") { RemoveItem(i, false); return 8; }
            }
        }
        return 0;
    }
    /// <summary>
    /// Uses the same loop as FindArrow: with isBow it checks only the selected slot. bowPos is left
    /// at the bow's slot, or -1 when none is found.
    /// </summary>
    public int FindBow(bool isBow)
    {
        for (int i = 0; i < column; i = isBow ? column : i + 1)
        {
            if (isBow) i = selectedItem;
            if (items[i].block)
            {
                if (items[i].block.name == "Wooden Bow") { bowPos = i; return 1; }
                else if (items[i].block.name == "Iron Bow") { bowPos = i; return 2; }
            }
        }
        bowPos = -1;
        return 0;
    }
    public float ArrowDamage()
    {
        return arrowdamage;
    }

    public bool IsMapInInv()
    {
        // Returns false in creative mode and while nacitajDoInventory is non-empty.
        if (!GameManager.survival || nacitajDoInventory != string.Empty) return false;
        // The map display for this player setup is hidden when slot mapaId no longer holds the map
        // named mapaName.
        if ((!items[mapaId].block || !items[mapaId].block.ostatne || !items[mapaId].block.name.Contains("Map") || mapaName != items[mapaId].block.name) && GameManager.survival) { if (!GameManager.mpl) UnityEngine.Object.FindObjectOfType<Mapa>().Hide(); else if (playerGP) UnityEngine.Object.FindObjectOfType<Mapa1>().Hide(); else UnityEngine.Object.FindObjectOfType<Mapa2>().Hide(); }
        // Searches the hotbar plus one block of `column` slots per bag level. For example,
        // `column` 10 and bag 1 scan 30 slots, while bag -1 scans only the hotbar.
        for (int i = 0; i < column + (column * (bag + 1)); i++) { if (items[i].block && items[i].block.ostatne && items[i].block.name.Contains("Map")) { return true; } }
        return false;
    }
    public bool IsLanternInInv()
    {
        return items[lampasId].block && items[lampasId].block.blockID == 211;
    }
    public bool IsCompassInInv()
    {
        // While nacitajDoInventory is non-empty, the compass object's active state is the answer.
        if (nacitajDoInventory != string.Empty) return compass.activeSelf;
        return items[compassId].block && items[compassId].block.blockID == 213;
    }
    public bool IsBinocularInInv()
    {
        // The binocular counts only when it is selected, or when the selected slot holds no
        // ibaBuranie block.
        return items[binocularId].block && items[binocularId].block.blockID == 410 && (binocularId == selectedItem || (!items[selectedItem].block || !items[selectedItem].block.ibaBuranie));
    }
    public int GetCraftingType()
    {
        return typ;
    }
    public float GetHPOnSelectedItem()
    {
        return items[selectedItem].hp;
    }

    public void UpdateLevelGfx(int level, float exp, float expOnCurLevel)
    {
        if (!GameManager.mpl)
        {
            craftingInventory.transform.Find("level").GetComponent<UpdateText>().UpdateName(level);
            // Positions are scaled from an 854x480 reference. The bar width is 79 * exp /
            // expOnCurLevel reference pixels, so half the level's experience gives 39.5 before
            // scaling.
            float scaleX = Screen.width / 854f;
            float scaleY = Screen.height / 480f;
            craftingInventory.transform.Find("expGP").GetComponent<GUITexture>().pixelInset = new Rect((int)(-40 * scaleX), (int)(-4 * scaleY), (int)(scaleX * 79 * exp / expOnCurLevel), (int)(7 * scaleY));
        }
    }

    /// <summary>
    /// Applies the layer to the object and, recursively, to every descendant.
    /// </summary>
    private void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            SetLayer(go.transform.GetChild(i).gameObject, layer);
        }
    }
}
