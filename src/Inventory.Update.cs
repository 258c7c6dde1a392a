/*
 * Runs once per frame for the Inventory component and drives the inventory, crafting, chest,
 * furnace and trader screens from pointer and key input. A drag goes through three phases that
 * share click, tmpSelectedItem, movItem, movItemTmp, split, splitTimer, offset and koscl. The
 * press picks the slot under the pointer. The hold moves the dragged object and settles whether
 * one item or the whole stack moves. The release maps the pointer to a target slot through
 * ReturnScreenXEq/ReturnScreenYEq rectangles, then merges, swaps, places or drops. Around this it
 * handles weather buttons, pause cleanup, pet timing, pending load strings, hotbar stepping,
 * dropping, and the label, furnace and lantern timers.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public partial class Inventory : MonoBehaviour
{
    /// <summary>
    /// Several release paths return early. Those returns skip the sinTimer, furnace and lantern
    /// updates at the end for that frame. The pause branch returns before everything that follows
    /// the weather buttons.
    /// </summary>
    private void Update()
    {
        // The weather and time buttons are checked before the pause test below, so they still
        // respond while paused or dead, as long as crafting is open. They react on the frame the
        // left mouse button is released, hit-testing each GUITexture against Input.mousePosition.
        if (this.crafting && Input.GetMouseButtonUp (0)) {
            Vector3 mousePos = new Vector3 (this.kurzor.transform.position.x * Screen.width, this.kurzor.transform.position.y * Screen.height, this.kurzor.transform.position.z);
            // Each click flips wantRain. Afterwards exactly one visual is active: the button's own
            // GUITexture while rain is on, or its child 0 while rain is off.
            if (this.btnRain.GetComponent<GUITexture> ().HitTest (Input.mousePosition)) {
                this.wantRain = !this.wantRain;
                if (this.wantRain) {
                    // Rain on switches Tenkoku to rain weather and shows the button texture while
                    // hiding child 0.
                    TenkokuWeatherControl.instance.Tenkoku_SetRainWeather ();
                    this.btnRain.GetComponent<GUITexture> ().enabled = true;
                    this.btnRain.transform.GetChild (0).gameObject.SetActive (false);
                } else {
                    // Rain off restores normal weather and swaps the two visuals back.
                    TenkokuWeatherControl.instance.Tenkoku_SetNormalWeather ();
                    this.btnRain.GetComponent<GUITexture> ().enabled = false;
                    this.btnRain.transform.GetChild (0).gameObject.SetActive (true);
                }
            }
            // A time button works only while it is active. After the hour or minute on
            // DayNight.tenkokuModule changes, all four buttons make the same TenkokuWeatherControl
            // calls in the same order: read the time back, reapply the weather values, then bloom
            // and fog for the new time of day.
            if (this.btnHourPlus.activeSelf && this.btnHourPlus.GetComponent<GUITexture> ().HitTest (Input.mousePosition)) {
                DayNight.tenkokuModule.currentHour++;
                TenkokuWeatherControl.instance.UpdateTimeFromTenkoku ();
                TenkokuWeatherControl.instance.SetValuesWeather ();
                TenkokuWeatherControl.instance.UpdateBloomByDayTime ();
                TenkokuWeatherControl.instance.UpdateFogByDayTime ();
            }
            if (this.btnHourMinus.activeSelf && this.btnHourMinus.GetComponent<GUITexture> ().HitTest (Input.mousePosition)) {
                // Same refresh sequence as the hour-plus button, with the hour lowered by one.
                DayNight.tenkokuModule.currentHour--;
                TenkokuWeatherControl.instance.UpdateTimeFromTenkoku ();
                TenkokuWeatherControl.instance.SetValuesWeather ();
                TenkokuWeatherControl.instance.UpdateBloomByDayTime ();
                TenkokuWeatherControl.instance.UpdateFogByDayTime ();
            }
            if (this.btnMinutesPlus.activeSelf && this.btnMinutesPlus.GetComponent<GUITexture> ().HitTest (Input.mousePosition)) {
                // The minute buttons change currentMinute and then run the identical four-call
                // refresh.
                DayNight.tenkokuModule.currentMinute++;
                TenkokuWeatherControl.instance.UpdateTimeFromTenkoku ();
                TenkokuWeatherControl.instance.SetValuesWeather ();
                TenkokuWeatherControl.instance.UpdateBloomByDayTime ();
                TenkokuWeatherControl.instance.UpdateFogByDayTime ();
            }
            if (this.btnMinutesMinus.activeSelf && this.btnMinutesMinus.GetComponent<GUITexture> ().HitTest (Input.mousePosition)) {
                // Minute-minus mirrors minute-plus.
                DayNight.tenkokuModule.currentMinute--;
                TenkokuWeatherControl.instance.UpdateTimeFromTenkoku ();
                TenkokuWeatherControl.instance.SetValuesWeather ();
                TenkokuWeatherControl.instance.UpdateBloomByDayTime ();
                TenkokuWeatherControl.instance.UpdateFogByDayTime ();
            }
        }
        // Outside active play (map generation, pause, not playing, or dead) any drag in progress
        // is undone and Update returns. Nothing below runs in those frames, including the furnace
        // and lantern ticks.
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || this.dead) {
            if (this.movItem) {
                // A name ending in "(Clone)" marks the single-item copy that the press phase made
                // with Instantiate. That copy is destroyed and the one item it carried is added
                // back to the source slot's count. Any other movItem is the slot's own object, so
                // only the reference is dropped.
                if (this.movItem.transform.name.EndsWith ("(Clone)")) {
                    UnityEngine.Object.DestroyImmediate (this.movItem);
                    this.items [this.tmpSelectedItem].count++;
                }
                // The source slot is redrawn after the count is restored, so its display matches
                // the returned item.
                this.ShowItemInInventory (this.tmpSelectedItem, true);
                this.movItem = null;
                this.click = false;
                // In creative mode the press phase may have spawned a preview object named
                // tmpobjpc or tmpobjgp, chosen by playerGP. Each player kind has its own name, and
                // this removes it.
                if (!GameManager.survival) {
                    if (GameObject.Find ("tmpobj" + ((!this.playerGP) ? "pc" : "gp"))) {
                        UnityEngine.Object.DestroyImmediate (GameObject.Find ("tmpobj" + ((!this.playerGP) ? "pc" : "gp")));
                    }
                }
            }
            return;
        } else {
            // Pet bookkeeping runs only in survival single player. opicaTime counts down by frame
            // time and is mirrored into the hp of slot 48, the slot tied to the pet.
            if (GameManager.survival && !GameManager.mpl) {
                if (opicaTime > 0f) {
                    opicaTime -= Time.deltaTime;
                    this.items [48].hp = opicaTime;
                    // The bar is redrawn only when the number of whole ten-second steps changes.
                    // For example, going from 50.01 to 49.99 moves opicaDTime from 5 to 4 and
                    // calls SetBarOpica once, instead of every frame.
                    int newOpicaDraw = (int)(opicaTime / 10f);
                    if (this.opicaDTime != newOpicaDraw) {
                        this.opicaDTime = newOpicaDraw;
                        SetBarOpica (opicaTime);
                    }
                }
                // Slot 48 is cleared in three cases: the timer ran out while opica exists, opica
                // is gone, or its IDamegable reports Kaput. All of this is guarded by slot 48
                // still holding a block.
                if ((opicaTime <= 0f && opica) || (!opica || opica.GetComponent<IDamegable>().Kaput)) {
                    if (this.items [48].block) {
                        if (opica) {
                            // UnFollow is only called while the pet object still exists; the sound
                            // and RemoveItem run either way.
                            FindObjectOfType<PetAI> ().UnFollow (petId, opica);
                        }
                        Sound.Play (Sound.clip [198], Sound.LISTENER.TV);
                        this.RemoveItem (48, true);
                    }
                }
            }
            // mojaOpica is looked up by tag every frame. It is set to null when the object has no
            // IDamegable or reports Kaput, so readers of the field see either a live object or
            // null.
            mojaOpica = GameObject.FindGameObjectWithTag ("mojaOpica");
            if (mojaOpica) {
                IDamegable komp = mojaOpica.GetComponent<IDamegable>();
                if(komp == null || komp.Kaput)
                    mojaOpica = null;
            }
            // nacitajDoInventory holds pending comma-separated entries, and an empty string means
            // nothing is pending. Each entry goes to AddItemToInventory in order, then the string
            // is emptied so the load runs only once.
            if (this.nacitajDoInventory.Length > 0) {
                print (this.nacitajDoInventory);
                string[] entries = this.nacitajDoInventory.Split (new char[]{ ',' });
                int entryCount = entries.Length;
                for (int i = 0; i < entryCount; i++) {
                    this.AddItemToInventory (entries [i]);
                }
                this.nacitajDoInventory = string.Empty;
                // After loading, the builder's selected block and tool are resynced to the current
                // hotbar slot, because the loaded entries may have changed what sits there.
                // mapIsInInv is then recomputed and, in survival, OblecArmor runs.
                this.builder.SetSelectedBlock (this.items [this.selectedItem].block);
                this.SetTool (this.items [this.selectedItem].block);
                mapIsInInv = this.IsMapInInv ();
                if (GameManager.survival) {
                    this.OblecArmor ();
                }
            }
            // Pending chest data uses ';' between entries. Each piece is passed to AddChest, then
            // the string is cleared so it is processed once.
            if (this.nacitajChests.Length > 0) {
                string[] chestEntries = this.nacitajChests.Split (new char[]{ ';' });
                int chestCount = chestEntries.Length;
                for (int i = 0; i < chestCount; i++) {
                    this.AddChest (chestEntries [i]);
                }
                this.nacitajChests = string.Empty;
            }
            // This is a one-shot request: the flag is cleared first, then the local inventory and
            // selector are shown and lastSelectedItem is selected again.
            if (this.showlocalInventory) {
                this.showlocalInventory = false;
                this.localInventory.SetActive (true);
                this.selector.SetActive (true);
                this.SetSelectedItem (this.lastSelectedItem);
            }
            bool stepLeft = false;
            bool stepRight = false;
            // While binocularId is -1 the step keys are read. Otherwise both flags stay false,
            // which also clears selectorTimer below, and the scroll wheel goes to Dalekohlad.
            if (this.binocularId == -1) {
                if (Options1.instance.MenuStepLeftKey ()) {
                    stepLeft = true;
                }
                if (Options1.instance.MenuStepRightKey ()) {
                    stepRight = true;
                }
            } else {
                // The scroll axis is divided by 1000 and truncated to an int. Only a nonzero
                // result is forwarded to UseBinocular.
                int zoomStep = (int)(Input.GetAxis ("Mouse ScrollWheel") / 1000f);
                if (Mathf.Abs (zoomStep) > 0) {
                    base.GetComponent<Dalekohlad> ().UseBinocular (zoomStep);
                }
            }
            // Stepping needs exactly one direction held; both or neither clears selectorTimer.
            // With one held, a positive selectorTimer counts down and holds the step back, and
            // once it is zero or below the step happens.
            if (stepLeft != stepRight) {
                if (stepLeft) {
                    if (this.selectorTimer <= 0f) {
                        this.selectorTimer = 0f;
                        // The lowest reachable hotbar slot depends on the multiplayer mode: 4 for
                        // mpmode 1, 3 for mpmode 2, and 0 otherwise. The right step stops at 6 in
                        // those modes and 9 otherwise, so mpmode 1 cycles 4 to 6 and mpmode 2
                        // cycles 3 to 6. At a limit, while crafting, or when VypinacGUI.vypni is
                        // false, CreativeSipka gets the direction instead.
                        if (this.selectedItem > ((!GameManager.mpl || GameManager.mpmode != 1) ? ((!GameManager.mpl || GameManager.mpmode != 2) ? 0 : 3) : 4) && !this.crafting && VypinacGUI.vypni) {
                            // Every sound in this method picks its listener from playerGP: PC for
                            // a mouse player, GAMEPAD otherwise.
                            Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                            this.selectedItem--;
                            this.SetSelectedItem (this.selectedItem);
                        } else {
                            // false means a left step here and true a right step at the matching
                            // call below.
                            this.CreativeSipka (false);
                        }
                    } else {
                        this.selectorTimer -= Time.deltaTime;
                    }
                }
                if (stepRight) {
                    if (this.selectorTimer <= 0f) {
                        this.selectorTimer = 0f;
                        if (this.selectedItem < ((!GameManager.mpl || (GameManager.mpmode != 1 && GameManager.mpmode != 2)) ? 9 : 6) && !this.crafting && VypinacGUI.vypni) {
                            Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                            this.selectedItem++;
                            this.SetSelectedItem (this.selectedItem);
                        } else {
                            this.CreativeSipka (true);
                        }
                    } else {
                        this.selectorTimer -= Time.deltaTime;
                    }
                }
            } else {
                this.selectorTimer = 0f;
            }
            // The drop key works only in survival with crafting closed.
            if (!this.crafting && GameManager.survival) {
                // dropTimer grows while the drop key is held. The 0.5s crossing check plays the
                // "drop whole stack" animation only on the frame the threshold is passed.
                if (Options1.instance.DropFly_Key ()) {
                    this.dropTimer += Time.deltaTime;
                    if (this.items [this.selectedItem].count > 1 && this.dropTimer > 0.5f && this.dropTimer - Time.deltaTime <= 0.5f) {
                        GameObject.Find (this.itemname + this.selectedItem).GetComponent<Animation> ().Play ();
                    }
                }
                if (Options1.instance.DropFly_KeyUp ()) {
                    // A hold longer than 0.5s drops the whole stack (dropWholeStack). A shorter
                    // press drops one item.
                    bool dropWholeStack = this.dropTimer > 0.5f;
                    // dropTimer is reset on every key release, so the next hold starts from zero.
                    this.dropTimer = 0f;
                    // An empty slot still resets the timer but drops nothing.
                    if (this.items [this.selectedItem].count > 0) {
                        Sound.Play (Sound.clip [191], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                        // lurePetId stays 0 in multiplayer and for any other block. The four food
                        // families and the seafood group map to ids 5, 1, 2, 4 and 12, and a
                        // nonzero id is handed to PetZaBananom together with the dropped object.
                        int lurePetId = 0;
                        if (!GameManager.mpl) {
                            if (this.items [this.selectedItem].block.name == "Banana" || this.items [this.selectedItem].block.name == "Banana Pie" || this.items [this.selectedItem].block.name == "Banana Cake" || this.items [this.selectedItem].block.name == "Banana Shroom Cake") {
                                lurePetId = 5;
                            } else if (this.items [this.selectedItem].block.name == "Grains" || this.items [this.selectedItem].block.name == "Bread" || this.items [this.selectedItem].block.name == "Cereal Bread" || this.items [this.selectedItem].block.name == "Cereal Shroom Bread") {
                                lurePetId = 1;
                            } else if (this.items [this.selectedItem].block.name == "Mango" || this.items [this.selectedItem].block.name == "Mango Pie" || this.items [this.selectedItem].block.name == "Mango Cake" || this.items [this.selectedItem].block.name == "Mango Shroom Cake") {
                                lurePetId = 2;
                            } else if (this.items [this.selectedItem].block.name == "Limeberry" || this.items [this.selectedItem].block.name == "Limeberry Pie" || this.items [this.selectedItem].block.name == "Limeberry Cake" || this.items [this.selectedItem].block.name == "Limeberry Shroom Cake") {
                                lurePetId = 4;
                            } else if (this.items [this.selectedItem].block.name == "Raw Oyster" || this.items [this.selectedItem].block.name == "Raw Sailfish" || this.items [this.selectedItem].block.name == "Raw Turtle Meat" || this.items [this.selectedItem].block.name == "Squid Tentacle") {
                                lurePetId = 12;
                            }
                        }
                        // The drop lands near the block cell 6 units ahead of the player.
                        // Random.Range(0, 3) on ints yields 0 to 2, so x and z shift by -1, 0 or
                        // +1. For example, ahead cell x 10 with a roll of 2 gives x 11.
                        Vector3i dropCenter = Vector3i.Floor (base.transform.position + base.transform.forward * 6f);
                        Vector3i dropPos = new Vector3i (dropCenter.x - 1 + UnityEngine.Random.Range (0, 3), dropCenter.y, dropCenter.z - 1 + UnityEngine.Random.Range (0, 3));
                        // y is lifted to GetHigherEmptyY for the chosen column.
                        dropPos.y = Map.instance.GetHigherEmptyY (dropPos);
                        // Random.Range(1, 4) gives 1 to 3, so each axis of the spawn point sits
                        // 0.25, 0.5 or 0.75 inside the cell.
                        GameObject dropped = UnityEngine.Object.Instantiate<GameObject> (this._smallCube, new Vector3 (dropPos.x + 0.25f * UnityEngine.Random.Range (1, 4), dropPos.y + 0.25f * UnityEngine.Random.Range (1, 4), dropPos.z + 0.25f * UnityEngine.Random.Range (1, 4)), new Quaternion (0f, 0f, 0f, 0f));
                        // The world object takes the slot's hp. When the block has a newItem and
                        // is not a bed, that newItem is what gets dropped.
                        dropped.GetComponent<SmallCubeCollision> ().hp = this.items [this.selectedItem].hp;
                        if (this.items [this.selectedItem].block.newItem && !this.items [this.selectedItem].block.IsBed ()) {
                            dropped.GetComponent<SmallCubeCollision> ().block = this.items [this.selectedItem].block.newItem;
                        } else {
                            dropped.GetComponent<SmallCubeCollision> ().block = this.items [this.selectedItem].block;
                        }
                        // count is set only for a whole-stack drop. A short press leaves the
                        // prefab's count unchanged.
                        if (dropWholeStack) {
                            dropped.GetComponent<SmallCubeCollision> ().count = this.items [this.selectedItem].count;
                        }
                        if (lurePetId > 0) {
                            this.PetZaBananom (lurePetId, dropped);
                        }
                        // The same dropWholeStack flag goes to RemoveItem as decided the dropped
                        // count.
                        this.RemoveItem (this.selectedItem, dropWholeStack);
                    }
                }
            }
            // The inventory key first cancels a drag in progress the same way as the pause path,
            // so the dragged item is back in its slot before OpenCrafting(0) runs.
            if (Options1.instance.Inventory_KeyDown() && VypinacGUI.vypni) {
                if (this.crafting && this.movItem) {
                    if (this.movItem.transform.name.EndsWith ("(Clone)")) {
                        UnityEngine.Object.DestroyImmediate (this.movItem);
                        this.items [this.tmpSelectedItem].count++;
                    } else {
                        this.movItem = null;
                    }
                    // The source slot is redrawn after either kind of cancel.
                    this.ShowItemInInventory (this.tmpSelectedItem, true);
                    this.click = false;
                    if (!GameManager.survival) {
                        if (GameObject.Find ("tmpobj" + ((!this.playerGP) ? "pc" : "gp"))) {
                            UnityEngine.Object.DestroyImmediate (GameObject.Find ("tmpobj" + ((!this.playerGP) ? "pc" : "gp")));
                        }
                    }
                }
                Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                this.OpenCrafting (0);
            }
            // Press phase. It runs when craftingBtn is 0, or for a gamepad player on the
            // DestroyAttack key-down frame while craftingBtn is not 0. click stays true until the
            // release phase clears it, so a second press before release does nothing.
            if ((this.playerGP && Options1.instance.DestroyAttack_KeyDown() && this.craftingBtn != 0) || this.craftingBtn == 0) {
                if (this.crafting && !this.click && VypinacGUI.vypni) {
                    Vector2 pressPos;
                    // With craftingBtn 0 the point comes from kurzor, whose position is scaled by
                    // the screen width and height into pixels. Otherwise Input.mousePosition is
                    // used.
                    if (this.craftingBtn == 0) {
                        pressPos = new Vector2 (this.kurzor.transform.position.x * Screen.width, this.kurzor.transform.position.y * Screen.height);
                    } else {
                        pressPos = Input.mousePosition;
                        // kurzor is hidden the first time this path runs; the activeSelf check
                        // avoids calling SetActive again.
                        if (this.kurzor.activeSelf) {
                            this.kurzor.SetActive (false);
                        }
                    }
                    // Per-press state is reset here. The release phase reads tmpSelectedItem,
                    // movItemTmp and koscl, and a tmpSelectedItem of -1 means no slot was hit.
                    this.click = true;
                    this.tmpSelectedItem = -1;
                    this.movItemTmp = null;
                    this.koscl = false;
                    // Every slot area is tested in design units passed through
                    // ReturnScreenXEq/ReturnScreenYEq before comparing with pixel positions. The
                    // band x 172 to 682 is ten 51-wide columns shared by the hotbar, bag rows and
                    // chest row.
                    if (pressPos.x >= this.ReturnScreenXEq (172) && pressPos.x < this.ReturnScreenXEq (682)) {
                        if (this.typ == 3 && pressPos.y >= this.ReturnScreenYEq (191) && pressPos.y < this.ReturnScreenYEq (238)) {
                            Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                            // Chest row (typ 3) maps to slots 64 to 73. The column is the offset
                            // from 172 divided by 51, so a point 130 design units right of 172
                            // gives column 2 and slot 66.
                            this.tmpSelectedItem = 64 + (int)((double)(pressPos.x - this.ReturnScreenXEq (172)) / (double)this.ReturnScreenXEq (51));
                            // Slot objects are found by name: itemname followed by the slot index.
                            this.movItemTmp = GameObject.Find (this.itemname + this.tmpSelectedItem);
                        } else if (this.typ == 4 && pressPos.x >= this.ReturnScreenXEq (223) && pressPos.x < this.ReturnScreenXEq (631) && pressPos.y >= this.ReturnScreenYEq (331) && pressPos.y < this.ReturnScreenYEq (378)) {
                            // Trader goods row (typ 4): x 223 to 631 is eight 51-wide cells, slots
                            // 74 to 81. tmpSelectedItem is set for any cell, but the slot is
                            // picked up only when certain conditions hold.
                            this.tmpSelectedItem = 74 + (int)((double)(pressPos.x - this.ReturnScreenXEq (223)) / (double)this.ReturnScreenXEq (51));
                            // Trader.IsUnLocked for cell index tmpSelectedItem - 74 must return
                            // more than -1. The item must also be either not a bag, or be a bag
                            // while no bag is in the inventory and its bag_int exceeds the current
                            // bag.
                            if (this.trader.GetComponent<Trader> ().IsUnLocked (this.tmpSelectedItem - 74) > -1 && (!this.items [this.tmpSelectedItem].block.bag || (!this.bagInInv && this.items [this.tmpSelectedItem].block.bag_int > this.bag))) {
                                Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                                this.movItemTmp = GameObject.Find (this.itemname + this.tmpSelectedItem);
                            }
                        } else if (this.typ == 4 && pressPos.x >= this.ReturnScreenXEq (223) && pressPos.x < this.ReturnScreenXEq (631) && pressPos.y >= this.ReturnScreenYEq (261) && pressPos.y < this.ReturnScreenYEq (308)) {
                            Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                            // Trader price row, slots 82 to 89. Each price slot pairs with the
                            // goods slot eight below it in the same column.
                            this.tmpSelectedItem = 82 + (int)((double)(pressPos.x - this.ReturnScreenXEq (223)) / (double)this.ReturnScreenXEq (51));
                            this.movItemTmp = GameObject.Find (this.itemname + this.tmpSelectedItem);
                        } else if (pressPos.y < this.ReturnScreenYEq (238)) {
                            // The hotbar strip y 5 to 52 maps to slots 0 upward, one per 51-wide
                            // column.
                            if (pressPos.y >= this.ReturnScreenYEq (5) && pressPos.y <= this.ReturnScreenYEq (52)) {
                                Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                                this.tmpSelectedItem = (int)((double)(pressPos.x - this.ReturnScreenXEq (172)) / (double)this.ReturnScreenXEq (51));
                                this.movItemTmp = GameObject.Find (this.itemname + this.tmpSelectedItem);
                            } else if (this.typ != 3) {
                                // The three rows above the hotbar are unlocked by bag. Band
                                // 191–238 needs bag > -1, band 144–191 needs bag > 0, and band
                                // 97–144 needs bag > 1. With bag -1 all three are closed.
                                if ((pressPos.y >= this.ReturnScreenYEq (97) && pressPos.y < this.ReturnScreenYEq (144) && this.bag > 1) || (pressPos.y >= this.ReturnScreenYEq (144) && pressPos.y < this.ReturnScreenYEq (191) && this.bag > 0) || (pressPos.y >= this.ReturnScreenYEq (191) && pressPos.y < this.ReturnScreenYEq (238) && this.bag > -1)) {
                                    Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                                    // The slot is column * (3 - band) + col, where band is 0 for
                                    // 97–144, 1 for 144–191 and 2 for 191–238. For example, with
                                    // bag 1, a press in band 144–191 at column 4 gives 2 * column
                                    // + 4.
                                    this.tmpSelectedItem = column * (3 - (int)(pressPos.y - this.ReturnScreenYEq (97)) / this.ReturnScreenYEq (47)) + (int)((double)(pressPos.x - this.ReturnScreenXEq (172)) / (double)this.ReturnScreenXEq (51));
                                    this.movItemTmp = GameObject.Find (this.itemname + this.tmpSelectedItem);
                                }
                            }
                            // In creative mode, picking a slot at index column or above spawns a
                            // copy of that slot object as a preview, replacing any earlier one.
                            // The release phase and every cancel path find and destroy it by name.
                            if (!GameManager.survival && this.movItemTmp && this.tmpSelectedItem >= column) {
                                if (GameObject.Find ("tmpobj" + ((!this.playerGP) ? "pc" : "gp"))) {
                                    UnityEngine.Object.DestroyImmediate (GameObject.Find ("tmpobj" + ((!this.playerGP) ? "pc" : "gp")));
                                }
                                GameObject preview = UnityEngine.Object.Instantiate<GameObject> (this.movItemTmp, this.movItemTmp.transform.position, Quaternion.identity);
                                preview.transform.name = "tmpobj" + ((!this.playerGP) ? "pc" : "gp");
                            }
                        } else if (pressPos.y < this.ReturnScreenYEq (404) && GameManager.survival && this.typ == 0) {
                            // Survival inventory screen (typ 0). The 2×2 grid at x 428–530, y
                            // 310–404 maps to 40 + 2 * band + col. The 310–357 band gives 40 and
                            // 41, and the band above gives 42 and 43.
                            if (pressPos.x >= this.ReturnScreenXEq (428) && pressPos.x < this.ReturnScreenXEq (530) && pressPos.y >= this.ReturnScreenYEq (310) && pressPos.y < this.ReturnScreenYEq (404)) {
                                Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                                this.tmpSelectedItem = 40 + 2 * ((int)(pressPos.y - this.ReturnScreenYEq (310)) / this.ReturnScreenYEq (47)) + (int)((double)(pressPos.x - this.ReturnScreenXEq (428)) / (double)this.ReturnScreenXEq (51));
                                this.movItemTmp = GameObject.Find (this.itemname + this.tmpSelectedItem);
                            } else if (pressPos.x >= this.ReturnScreenXEq (582) && pressPos.x < this.ReturnScreenXEq (633) && pressPos.y >= this.ReturnScreenYEq (337) && pressPos.y < this.ReturnScreenYEq (384)) {
                                Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                                // Slot 44 is the cell at x 582–633, y 337–384.
                                this.tmpSelectedItem = 44;
                                this.movItemTmp = GameObject.Find (this.itemname + this.tmpSelectedItem);
                            } else if (pressPos.x >= this.ReturnScreenXEq (222) && pressPos.x < this.ReturnScreenXEq (273) && pressPos.y >= this.ReturnScreenYEq (310) && pressPos.y < this.ReturnScreenYEq (357)) {
                                Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                                // Slot 46 gets a sound and an index, but movItemTmp stays null, so
                                // pressing it never starts a drag.
                                this.tmpSelectedItem = 46;
                            } else if (pressPos.x >= this.ReturnScreenXEq (273) && pressPos.x < this.ReturnScreenXEq (324) && pressPos.y >= this.ReturnScreenYEq (263) && pressPos.y < this.ReturnScreenYEq (404)) {
                                Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                                // The armor column uses 45 + 2 * band: bands starting at 263, 310
                                // and 357 give slots 45, 47 and 49.
                                this.tmpSelectedItem = 45 + 2 * (int)((pressPos.y - this.ReturnScreenYEq (263)) / this.ReturnScreenYEq (47));
                                this.movItemTmp = GameObject.Find (this.itemname + this.tmpSelectedItem);
                            } else if (pressPos.x >= this.ReturnScreenXEq (324) && pressPos.x < this.ReturnScreenXEq (375) && pressPos.y >= this.ReturnScreenYEq (310) && pressPos.y < this.ReturnScreenYEq (357)) {
                                Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                                // Slot 48 is the cell at x 324–375, y 310–357.
                                this.tmpSelectedItem = 48;
                                this.movItemTmp = GameObject.Find (this.itemname + this.tmpSelectedItem);
                            }
                        } else if (pressPos.y < this.ReturnScreenYEq (404) && GameManager.survival && this.typ == 1) {
                            print (pressPos.x);
                            if (pressPos.x >= this.ReturnScreenXEq (301) && pressPos.x < this.ReturnScreenXEq (454) && pressPos.y >= this.ReturnScreenYEq (263) && pressPos.y < this.ReturnScreenYEq (404)) {
                                Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                                // Typ 1 screen: a 3×3 grid at x 301–454, y 263–404 maps to 50 + 3
                                // * band + col, slots 50 to 58. For example, band 1 and column 2
                                // give 55.
                                this.tmpSelectedItem = 50 + 3 * ((int)(pressPos.y - this.ReturnScreenYEq (263)) / this.ReturnScreenYEq (47)) + (int)((double)(pressPos.x - this.ReturnScreenXEq (301)) / (double)this.ReturnScreenXEq (51));
                                this.movItemTmp = GameObject.Find (this.itemname + this.tmpSelectedItem);
                            } else if (pressPos.x >= this.ReturnScreenXEq (506) && pressPos.x < this.ReturnScreenXEq (557) && pressPos.y >= this.ReturnScreenYEq (309) && pressPos.y < this.ReturnScreenYEq (356)) {
                                Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                                // Slot 59 is the output cell of the typ 1 grid.
                                this.tmpSelectedItem = 59;
                                this.movItemTmp = GameObject.Find (this.itemname + this.tmpSelectedItem);
                            }
                        } else if (pressPos.y < this.ReturnScreenYEq (404) && GameManager.survival && this.typ == 2) {
                            print (pressPos.x);
                            if (pressPos.x >= this.ReturnScreenXEq (351) && pressPos.x < this.ReturnScreenXEq (453) && pressPos.y >= this.ReturnScreenYEq (359) && pressPos.y < this.ReturnScreenYEq (406)) {
                                Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                                // Typ 2 screen: the two cells at x 351–453 on the 359–406 band are
                                // slots 60 and 61.
                                this.tmpSelectedItem = 60 + (int)((double)(pressPos.x - this.ReturnScreenXEq (351)) / (double)this.ReturnScreenXEq (51));
                                this.movItemTmp = GameObject.Find (this.itemname + this.tmpSelectedItem);
                            } else if (pressPos.x >= this.ReturnScreenXEq (377) && pressPos.x < this.ReturnScreenXEq (428) && pressPos.y >= this.ReturnScreenYEq (261) && pressPos.y < this.ReturnScreenYEq (308)) {
                                Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                                // The single cell at x 377–428, y 261–308 is slot 62.
                                this.tmpSelectedItem = 62;
                                this.movItemTmp = GameObject.Find (this.itemname + this.tmpSelectedItem);
                            } else if (pressPos.x >= this.ReturnScreenXEq (506) && pressPos.x < this.ReturnScreenXEq (557) && pressPos.y >= this.ReturnScreenYEq (309) && pressPos.y < this.ReturnScreenYEq (356) && this.palivoTimer <= 0f) {
                                Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                                this.tmpSelectedItem = 63;
                                this.movItemTmp = GameObject.Find (this.itemname + this.tmpSelectedItem);
                            }
                        }
                        // offset tracks the last pointer position for hold-phase movement.
                        // splitVec keeps the press point for the 7-pixel drag test, and splitTimer
                        // counts hold frames.
                        this.offset = (this.splitVec = pressPos);
                        this.splitTimer = 0;
                        this.split = false;
                        if (this.movItemTmp) {
                            // split true means the whole stack moves with the slot's own object.
                            // This happens in creative mode, with a single item, from an output
                            // slot 44, 59 or 63 on its own screen, or from trader goods 74–81.
                            if (!GameManager.survival || this.items [this.tmpSelectedItem].count == 1 || (this.typ == 0 && this.tmpSelectedItem == 44) || (this.typ == 1 && this.tmpSelectedItem == 59) || (this.typ == 2 && this.tmpSelectedItem == 63) || (this.typ == 4 && this.tmpSelectedItem >= 74 && this.tmpSelectedItem < 82)) {
                                this.split = true;
                                // Setting splitTimer to splitTime means the hold phase never
                                // reopens the one-or-all choice for this drag.
                                this.splitTimer = splitTime;
                                this.movItem = this.movItemTmp;
                            } else {
                                // Otherwise one item is taken at once: the count drops by one and
                                // the slot is redrawn with its third argument false.
                                this.items [this.tmpSelectedItem].count--;
                                this.ShowItemInInventory (this.tmpSelectedItem, true, false);
                                // Child 0 of the slot object is hidden while the copy is dragged,
                                // and the hold phase may show it again.
                                this.movItemTmp.transform.GetChild (0).gameObject.SetActive (false);
                                // The copy becomes movItem, and its name ends in "(Clone)". Every
                                // cancel path uses that suffix to tell it apart from a slot
                                // object.
                                this.movItem = UnityEngine.Object.Instantiate<GameObject> (this.movItemTmp, this.movItemTmp.transform.position, Quaternion.identity);
                                // OnMouseIsOverItem is stripped from the copy only; the slot
                                // object keeps it.
                                UnityEngine.Object.DestroyImmediate (this.movItem.GetComponent<OnMouseIsOverItem> ());
                            }
                        } else if (this.movItem) {
                            UnityEngine.Object.DestroyImmediate(this.movItem);
                        }
                    } else if (GameManager.survival && pressPos.x > this.ReturnScreenXEq (785) && pressPos.x < this.ReturnScreenXEq (836) && pressPos.y > this.ReturnScreenYEq (336) && pressPos.y < this.ReturnScreenYEq (383)) {
                        this.koscl = true;
                    }
                }
            }
            // Hold phase: runs while craftingBtn is 1, or for a gamepad player while DestroyAttack
            // is held and craftingBtn is not 1. As with the press, the pointer comes from kurzor
            // when craftingBtn drives it.
            if ((this.playerGP && Options1.instance.DestroyAttack_Key () && this.craftingBtn != 1) || this.craftingBtn == 1) {
                if (this.crafting && this.click) {
                    Vector2 holdPos;
                    if (this.craftingBtn == 1) {
                        holdPos = new Vector2 (this.kurzor.transform.position.x * Screen.width, this.kurzor.transform.position.y * Screen.height);
                    } else {
                        holdPos = Input.mousePosition;
                    }
                    if (this.movItem) {
                        // The dragged object lives in screen-fraction coordinates, so the pixel
                        // delta since offset is divided by the screen size. For example, 19.2 px
                        // to the right on a 1920-wide screen adds 0.01 to x.
                        this.movItem.transform.position -= new Vector3 ((this.offset.x - holdPos.x) / Screen.width, (this.offset.y - holdPos.y) / Screen.height, 0f);
                        // z is pinned to 3 after every move.
                        this.movItem.transform.position = new Vector3 (this.movItem.transform.position.x, this.movItem.transform.position.y, 3f);
                        // Child positions are pushed forward only once per drag. From the second
                        // frame child 0 already has z 3.5 and this block is skipped.
                        if (this.movItem.transform.GetChild (0).localPosition.z != 3.5f) {
                            this.movItem.transform.GetChild (0).localPosition = new Vector3 (0.45f, -0.35f, 3.5f);
                            // The two children of child 1 get z 3.5 and 3.6 only when child 1 is
                            // active.
                            if (this.movItem.transform.GetChild (1).gameObject.activeSelf) {
                                this.movItem.transform.GetChild (1).GetChild (0).localPosition = new Vector3 (0f, 0f, 3.5f);
                                this.movItem.transform.GetChild (1).GetChild (1).localPosition = new Vector3 (0f, 0f, 3.6f);
                            }
                        }
                        // Moving offset to the current point means each frame applies only its own
                        // delta.
                        this.offset = holdPos;
                        // For a single-item drag the choice between one item and the whole stack
                        // stays open for splitTime frames. splitTimer counts frames, not seconds.
                        if (!this.split && this.splitTimer < splitTime) {
                            this.splitTimer++;
                            // Moving more than 7 pixels from the press point before then fixes the
                            // drag as one item.
                            if (Vector2.Distance (this.splitVec, holdPos) > 7f) {
                                this.splitTimer = splitTime;
                                // Child 0 of the source comes back only when more than one item is
                                // left there.
                                if (this.items [this.tmpSelectedItem].count > 1) {
                                    this.movItemTmp.transform.GetChild (0).gameObject.SetActive (true);
                                }
                            } else if (this.splitTimer >= splitTime) {
                                this.split = true;
                                // The item taken at press time goes back to the count before the
                                // copy is destroyed.
                                this.items [this.tmpSelectedItem].count++;
                                this.ShowItemInInventory (this.tmpSelectedItem, true, false);
                                if (this.movItem) {
                                    UnityEngine.Object.DestroyImmediate (this.movItem);
                                }
                                this.movItemTmp.transform.GetChild (0).gameObject.SetActive (true);
                                // The slot object itself becomes movItem and plays its Animation.
                                this.movItem = this.movItemTmp;
                                this.movItem.GetComponent<Animation> ().Play ();
                            }
                        }
                    }
                }
            }
            // Release phase: runs when craftingBtn is 2, or on a gamepad player's DestroyAttack
            // key-up while craftingBtn is not 2.
            if ((this.playerGP && Options1.instance.DestroyAttack_KeyUp () && this.craftingBtn != 2) || this.craftingBtn == 2) {
                Vector2 releasePos;
                if (this.craftingBtn == 2) {
                    releasePos = new Vector2 (this.kurzor.transform.position.x * Screen.width, this.kurzor.transform.position.y * Screen.height);
                    // Resetting craftingBtn to -1 matches none of the three phase checks, so the
                    // cursor-driven release does not repeat next frame.
                    this.craftingBtn = -1;
                } else {
                    releasePos = Input.mousePosition;
                }
                // Nothing happens unless crafting is open and the press hit a slot or the koscl
                // cell.
                if (this.crafting && (this.tmpSelectedItem != -1 || this.koscl)) {
                    if (!this.click) {
                        // Without a matching press the method returns here, which also skips the
                        // label, furnace and lantern ticks for this frame.
                        return;
                    }
                    // This branch handles a real drag. For a single-item drag the source slot is
                    // redrawn first, because the press already lowered its count.
                    if (this.movItem) {
                        if (!this.split) {
                            this.ShowItemInInventory (this.tmpSelectedItem, true);
                        }
                        // Drops inside x 172–682, except from slot 48, target the hotbar, bag rows
                        // or chest row. Everything else falls through to the screen-specific
                        // branches below.
                        if (releasePos.x >= this.ReturnScreenXEq (172) && releasePos.x < this.ReturnScreenXEq (682) && this.tmpSelectedItem != 48) {
                            int targetSlot;
                            // Below y 238 the target is resolved in the same order as the press:
                            // hotbar strip, then the typ 3 chest row, then the bag rows gated by
                            // bag.
                            if (releasePos.y < this.ReturnScreenYEq (238)) {
                                if (releasePos.y >= this.ReturnScreenYEq (5) && releasePos.y <= this.ReturnScreenYEq (52)) {
                                    targetSlot = (int)((double)(releasePos.x - this.ReturnScreenXEq (172)) / (double)this.ReturnScreenXEq (51));
                                } else if (this.typ == 3 && releasePos.y >= this.ReturnScreenYEq (191) && releasePos.y < this.ReturnScreenYEq (238)) {
                                    targetSlot = 64 + (int)((double)(releasePos.x - this.ReturnScreenXEq (172)) / (double)this.ReturnScreenXEq (51));
                                } else {
                                    if (this.typ != 3 && ((releasePos.y >= this.ReturnScreenYEq (97) && releasePos.y < this.ReturnScreenYEq (144) && this.bag > 1) || (releasePos.y >= this.ReturnScreenYEq (144) && releasePos.y < this.ReturnScreenYEq (191) && this.bag > 0) || (releasePos.y >= this.ReturnScreenYEq (191) && releasePos.y < this.ReturnScreenYEq (238) && this.bag > -1))) {
                                        targetSlot = column * (3 - (int)(releasePos.y - this.ReturnScreenYEq (97)) / this.ReturnScreenYEq (47)) + (int)((double)(releasePos.x - this.ReturnScreenXEq (172)) / (double)this.ReturnScreenXEq (51));
                                    } else {
                                        // Anywhere else, such as a locked bag row, cancels the
                                        // drag. A copy is destroyed and its item returned to the
                                        // source, while a slot object is only released. Then click
                                        // clears and Update returns. The same cancel block appears
                                        // at every refused drop below.
                                        if (this.movItem.transform.name.EndsWith ("(Clone)")) {
                                            UnityEngine.Object.DestroyImmediate (this.movItem);
                                            this.items [this.tmpSelectedItem].count++;
                                        } else {
                                            this.movItem = null;
                                        }
                                        this.ShowItemInInventory (this.tmpSelectedItem, true);
                                        this.click = false;
                                        return;
                                    }
                                }
                                // For a different target slot, the cases below are tried in order
                                // and the first that fits wins. If none fits, the drag is
                                // cancelled.
                                if (targetSlot != this.tmpSelectedItem) {
                                    // On the typ 0 screen an armor slot 45, 47 or 49 may only go
                                    // to an empty slot or one holding oblecenie whose
                                    // oblecenie_typ equals the source slot minus 40, that is 5, 7
                                    // or 9. Slot 48 may only go to an empty slot or one holding a
                                    // prsten.
                                    if (this.typ == 0 && ((this.tmpSelectedItem == 45 || this.tmpSelectedItem == 47 || this.tmpSelectedItem == 49) && this.items [targetSlot].block && (!this.items [targetSlot].block.oblecenie || this.items [targetSlot].block.oblecenie_typ != this.tmpSelectedItem - 40) || (this.tmpSelectedItem == 48 && this.items [targetSlot].block && !this.items [targetSlot].block.prsten))) {
                                        if (this.movItem.transform.name.EndsWith ("(Clone)")) {
                                            UnityEngine.Object.DestroyImmediate (this.movItem);
                                            this.items [this.tmpSelectedItem].count++;
                                        } else {
                                            this.movItem = null;
                                        }
                                        this.ShowItemInInventory (this.tmpSelectedItem, true);
                                        this.click = false;
                                        return;
                                    }
                                    // Creative mode moves entries rather than counts. The preview
                                    // copy is removed first.
                                    if (!GameManager.survival) {
                                        if (GameObject.Find ("tmpobj" + ((!this.playerGP) ? "pc" : "gp"))) {
                                            UnityEngine.Object.DestroyImmediate (GameObject.Find ("tmpobj" + ((!this.playerGP) ? "pc" : "gp")));
                                        }
                                        if (this.tmpSelectedItem != targetSlot) {
                                            // Hotbar to hotbar swaps the two entries and selects
                                            // the target.
                                            if (this.tmpSelectedItem < column && targetSlot < column) {
                                                Item targetItem = this.items [targetSlot];
                                                this.items [targetSlot] = this.items [this.tmpSelectedItem];
                                                this.items [this.tmpSelectedItem] = targetItem;
                                                this.ShowItemInInventory (targetSlot, true);
                                                this.ShowItemInInventory (this.tmpSelectedItem, true);
                                                this.SetSelectedItem (targetSlot);
                                            } else if (this.tmpSelectedItem < column) {
                                                // Hotbar to any slot at column or above removes the
                                                // hotbar entry.
                                                this.RemoveItem (this.tmpSelectedItem, true);
                                            } else if (targetSlot < column) {
                                                // Any other slot to the hotbar assigns that entry to
                                                // the hotbar and leaves the source entry in place. A
                                                // drop between two slots at column or above is
                                                // cancelled.
                                                this.items [targetSlot] = this.items [this.tmpSelectedItem];
                                                this.ShowItemInInventory (targetSlot, true);
                                                this.ShowItemInInventory (this.tmpSelectedItem, true);
                                                this.SetSelectedItem (targetSlot);
                                            } else {
                                                if (this.movItem.transform.name.EndsWith ("(Clone)")) {
                                                    UnityEngine.Object.DestroyImmediate (this.movItem);
                                                    this.items [this.tmpSelectedItem].count++;
                                                } else {
                                                    this.movItem = null;
                                                }
                                                this.ShowItemInInventory (this.tmpSelectedItem, true);
                                                this.click = false;
                                                return;
                                            }
                                        } else {
                                            if (this.movItem.transform.name.EndsWith ("(Clone)")) {
                                                UnityEngine.Object.DestroyImmediate (this.movItem);
                                                this.items [this.tmpSelectedItem].count++;
                                            } else {
                                                this.movItem = null;
                                            }
                                            this.ShowItemInInventory (this.tmpSelectedItem, true);
                                            this.click = false;
                                            return;
                                        }
                                    } else if (this.items [targetSlot].block == this.items [this.tmpSelectedItem].block && this.items [targetSlot].count + (this.split ? this.items [this.tmpSelectedItem].count : 1) <= 100 && !this.items [targetSlot].block.ibaBuranie && (!this.items [targetSlot].block.ostatne || !(this.items [targetSlot].block.name == "Lantern")) && (!this.items [targetSlot].block.oblecenie && !this.items [targetSlot].block.prsten) && (this.typ != 2 || this.tmpSelectedItem != 63 || this.palivoTimer <= 0f)) {
                                        // Taking from an output slot calls VyberNovehoItemu with
                                        // the source count before any counts change.
                                        if (this.typ == 0 && this.tmpSelectedItem == 44) {
                                            this.VyberNovehoItemu (this.items [this.tmpSelectedItem].count);
                                        } else if ((this.typ == 1 && this.tmpSelectedItem == 59) || (this.typ == 2 && this.tmpSelectedItem == 63)) {
                                            this.VyberNovehoItemu (this.items [this.tmpSelectedItem].count);
                                        }
                                        this.items [targetSlot].count += (this.split ? this.items [this.tmpSelectedItem].count : 1);
                                        this.ShowItemInInventory (targetSlot, true);
                                        if (this.split) {
                                            // A whole stack empties its source; a single item
                                            // already left the source at press time.
                                            this.RemoveItem (this.tmpSelectedItem, true);
                                        }
                                        // Only slots below 40, the hotbar and bag rows, become the
                                        // selected item.
                                        if (targetSlot < 40) {
                                            this.SetSelectedItem (targetSlot);
                                        }
                                    } else if (this.items [targetSlot].block != this.items [this.tmpSelectedItem].block && ((((this.typ == 0 && this.tmpSelectedItem == 44) || (this.typ == 1 && this.tmpSelectedItem == 59) || (this.typ == 2 && this.tmpSelectedItem == 63) || (this.typ == 4 && this.tmpSelectedItem >= 74 && this.tmpSelectedItem < 82)) && targetSlot < 40 && this.items [targetSlot].block == null) || (this.tmpSelectedItem != 44 && this.tmpSelectedItem != 59 && this.tmpSelectedItem != 63 && (this.tmpSelectedItem < 74 || this.tmpSelectedItem >= 82) && (this.tmpSelectedItem < 82 || this.tmpSelectedItem >= 90 || !this.items [targetSlot].block) && (!this.items [targetSlot].block || this.split)))) {
                                        if ((this.typ == 0 && this.tmpSelectedItem == 44) || (this.typ == 1 && this.tmpSelectedItem == 59) || (this.typ == 2 && this.tmpSelectedItem == 63)) {
                                            this.VyberNovehoItemu (this.items [this.tmpSelectedItem].count);
                                        }
                                        // A whole stack swaps the two entries.
                                        if (this.split) {
                                            Item targetItem = this.items [targetSlot];
                                            this.items [targetSlot] = this.items [this.tmpSelectedItem];
                                            this.items [this.tmpSelectedItem] = targetItem;
                                            this.ShowItemInInventory (this.tmpSelectedItem, true);
                                        } else {
                                            // A single item creates a new Item of count 1 with the
                                            // source hp in the empty target.
                                            this.items [targetSlot] = new Item (this.items [this.tmpSelectedItem].block, 1, this.items [this.tmpSelectedItem].hp);
                                        }
                                        this.ShowItemInInventory (targetSlot, true);
                                        if (targetSlot < 40) {
                                            this.SetSelectedItem (targetSlot);
                                        }
                                    } else if (this.typ == 0 && (this.tmpSelectedItem == 45 || this.tmpSelectedItem == 47 || this.tmpSelectedItem == 49) && this.items [targetSlot].block && this.items [targetSlot].block.oblecenie && this.items [targetSlot].block.oblecenie_typ == this.tmpSelectedItem - 40) {
                                        Item targetItem = this.items [targetSlot];
                                        this.items [targetSlot] = this.items [this.tmpSelectedItem];
                                        this.items [this.tmpSelectedItem] = targetItem;
                                        this.ShowItemInInventory (targetSlot, true);
                                        this.ShowItemInInventory (this.tmpSelectedItem, true);
                                    } else if (this.items [targetSlot].block == this.items [this.tmpSelectedItem].block && (this.items [targetSlot].block.ibaBuranie || this.items [targetSlot].block.blockID == 211 || this.items [targetSlot].block.oblecenie || this.items [targetSlot].block.prsten) && (this.typ != 2 || this.tmpSelectedItem != 63 || this.palivoTimer <= 0f)) {
                                        Item targetItem = this.items [targetSlot];
                                        this.items [targetSlot] = this.items [this.tmpSelectedItem];
                                        this.items [this.tmpSelectedItem] = targetItem;
                                        this.ShowItemInInventory (this.tmpSelectedItem, true);
                                        this.ShowItemInInventory (targetSlot, true);
                                        if (targetSlot < 40) {
                                            this.SetSelectedItem (targetSlot);
                                        }
                                    } else {
                                        if (this.movItem.transform.name.EndsWith ("(Clone)")) {
                                            UnityEngine.Object.DestroyImmediate (this.movItem);
                                            this.items [this.tmpSelectedItem].count++;
                                        } else {
                                            this.movItem = null;
                                        }
                                        this.ShowItemInInventory (this.tmpSelectedItem, true);
                                        this.click = false;
                                        return;
                                    }
                                    // Any change that took from the crafting grids, an output, the
                                    // furnace or the trader slots reruns StartCrafting. Taking
                                    // from 59 or 63 also calls builder.PuknutieZmenaInventory.
                                    if ((this.tmpSelectedItem >= 40 && this.tmpSelectedItem <= 44) || (this.tmpSelectedItem >= 50 && this.tmpSelectedItem <= 59) || (this.tmpSelectedItem >= 60 && this.tmpSelectedItem <= 63) || (this.tmpSelectedItem >= 74 && this.tmpSelectedItem < 90)) {
                                        this.StartCrafting ();
                                        if (this.tmpSelectedItem == 59 || this.tmpSelectedItem == 63) {
                                            this.builder.PuknutieZmenaInventory ();
                                        }
                                    }
                                } else if (this.tmpSelectedItem == this.selectedItem) {
                                    // On typ 0, 1 and 2 screens one matching item is pulled back
                                    // from the first grid or furnace slot that holds the same
                                    // block (40–43, 50–58 or 60–62). This needs the total to stay
                                    // under 100 and the block to stack, and StartCrafting then
                                    // reruns.
                                    if (this.items [this.selectedItem].count + ((!this.split) ? 1 : 0) < 100 && !this.items [this.selectedItem].block.ibaBuranie && !this.items [this.selectedItem].block.oblecenie && !this.items [this.selectedItem].block.prsten) {
                                        if (this.typ == 0) {
                                            int i = 40;
                                            while (i < 44) {
                                                // Only the first matching slot gives an item,
                                                // because break ends the scan.
                                                if (this.items [i].block == this.items [targetSlot].block) {
                                                    this.items [targetSlot].count++;
                                                    this.RemoveItem (i, false);
                                                    this.StartCrafting ();
                                                    break;
                                                }
                                                i++;
                                            }
                                        } else if (this.typ == 1) {
                                            int j = 50;
                                            while (j < 59) {
                                                if (this.items [j].block == this.items [targetSlot].block) {
                                                    this.items [targetSlot].count++;
                                                    this.RemoveItem (j, false);
                                                    this.StartCrafting ();
                                                    break;
                                                }
                                                j++;
                                            }
                                        } else if (this.typ == 2) {
                                            int k = 60;
                                            while (k < 63) {
                                                if (this.items [k].block == this.items [targetSlot].block) {
                                                    this.items [targetSlot].count++;
                                                    this.RemoveItem (k, false);
                                                    this.StartCrafting ();
                                                    break;
                                                }
                                                k++;
                                            }
                                        }
                                    }
                                    // The single item taken at press time is returned. A
                                    // whole-stack drag never lowered the count.
                                    if (!this.split) {
                                        this.items [targetSlot].count++;
                                    }
                                    this.ShowItemInInventory (targetSlot, true);
                                    if (targetSlot < 40) {
                                        this.SetSelectedItem (targetSlot);
                                    }
                                } else if (this.typ == 3 && targetSlot >= 64) {
                                    if (this.items [targetSlot].count + ((!this.split) ? 1 : 0) < 100 && !this.items [targetSlot].block.ibaBuranie && (!this.items [targetSlot].block.ostatne || !(this.items [targetSlot].block.name == "Lantern")) && !this.items [targetSlot].block.oblecenie && !this.items [targetSlot].block.prsten) {
                                        for (int l = 0; l < column; l++) {
                                            if (this.items [l].block == this.items [targetSlot].block) {
                                                this.items [targetSlot].count++;
                                                this.RemoveItem (l, false);
                                                break;
                                            }
                                        }
                                    }
                                    if (!this.split) {
                                        this.items [targetSlot].count++;
                                    }
                                    this.ShowItemInInventory (targetSlot, true);
                                } else {
                                    // Every other case redraws the source through the
                                    // three-argument overload, and selects the target when it is
                                    // below 40.
                                    this.ShowItemInInventory (this.tmpSelectedItem, true, 1);
                                    if (targetSlot < 40) {
                                        this.SetSelectedItem (targetSlot);
                                    }
                                }
                            } else if (releasePos.x >= this.ReturnScreenXEq (222) && releasePos.x < this.ReturnScreenXEq (273) && releasePos.y >= this.ReturnScreenYEq (310) && releasePos.y < this.ReturnScreenYEq (357) && GameManager.survival && this.typ == 0 && this.items [this.tmpSelectedItem].block.bag) {
                                int bag_int = this.items [this.tmpSelectedItem].block.bag_int;
                                if (bag_int > this.bag) {
                                    this.bag = bag_int;
                                    this.DajBagNaChribet ();
                                    this.ShowBag ();
                                    this.bagInInv = false;
                                    // Slot 46 receives a new Item with the bag's block and hp and
                                    // count sub, after bagInInv is cleared.
                                    this.items [46] = new Item (this.items [this.tmpSelectedItem].block, this.sub, this.items [this.tmpSelectedItem].hp);
                                    this.ShowItemInInventory (46, true);
                                }
                                // From output 44, VyberNovehoItemu(1) and StartCrafting run before
                                // the source is removed whole.
                                if (this.tmpSelectedItem == 44) {
                                    this.VyberNovehoItemu (1);
                                    this.StartCrafting ();
                                }
                                this.RemoveItem (this.tmpSelectedItem, true);
                            } else if (releasePos.x >= this.ReturnScreenXEq (273) && releasePos.x < this.ReturnScreenXEq (324) && releasePos.y >= this.ReturnScreenYEq (263) && releasePos.y < this.ReturnScreenYEq (404) && GameManager.survival && this.typ == 0 && this.items [this.tmpSelectedItem].block.oblecenie) {
                                targetSlot = 45 + 2 * (int)((releasePos.y - this.ReturnScreenYEq (263)) / this.ReturnScreenYEq (47));
                                // The drop is refused when oblecenie_typ is not the target minus
                                // 40, or when the source is output 44 and the target is already
                                // occupied.
                                if ((this.items [targetSlot].block != null && this.tmpSelectedItem == 44) || this.items [this.tmpSelectedItem].block.oblecenie_typ != targetSlot - 40) {
                                    if (this.movItem.transform.name.EndsWith ("(Clone)")) {
                                        UnityEngine.Object.DestroyImmediate (this.movItem);
                                        this.items [this.tmpSelectedItem].count++;
                                    } else {
                                        this.movItem = null;
                                    }
                                    this.ShowItemInInventory (this.tmpSelectedItem, true);
                                    this.click = false;
                                    return;
                                }
                                // From 44, VyberNovehoItemu(1) runs before the swap and
                                // StartCrafting after it.
                                if (this.tmpSelectedItem == 44) {
                                    this.VyberNovehoItemu (1);
                                }
                                Item targetItem = this.items [targetSlot];
                                this.items [targetSlot] = this.items [this.tmpSelectedItem];
                                this.items [this.tmpSelectedItem] = targetItem;
                                this.ShowItemInInventory (targetSlot, true);
                                this.ShowItemInInventory (this.tmpSelectedItem, true);
                                if (this.tmpSelectedItem == 44) {
                                    this.StartCrafting ();
                                }
                            } else if (releasePos.y < this.ReturnScreenYEq (404) && GameManager.survival && this.typ == 0) {
                                if (releasePos.x >= this.ReturnScreenXEq (428) && releasePos.x < this.ReturnScreenXEq (530) && releasePos.y >= this.ReturnScreenYEq (310) && releasePos.y < this.ReturnScreenYEq (404) && this.tmpSelectedItem != 44) {
                                    targetSlot = 40 + 2 * ((int)(releasePos.y - this.ReturnScreenYEq (310)) / this.ReturnScreenYEq (47)) + (int)((double)(releasePos.x - this.ReturnScreenXEq (428)) / (double)this.ReturnScreenXEq (51));
                                    if (this.typ == 0 && ((this.tmpSelectedItem == 45 || this.tmpSelectedItem == 47 || this.tmpSelectedItem == 49) && this.items [targetSlot].block && (!this.items [targetSlot].block.oblecenie || this.items [targetSlot].block.oblecenie_typ != this.tmpSelectedItem - 40) || (this.tmpSelectedItem == 48 && this.items [targetSlot].block && !this.items [targetSlot].block.prsten))) {
                                        if (this.movItem.transform.name.EndsWith ("(Clone)")) {
                                            UnityEngine.Object.DestroyImmediate (this.movItem);
                                            this.items [this.tmpSelectedItem].count++;
                                        } else {
                                            this.movItem = null;
                                        }
                                        this.ShowItemInInventory (this.tmpSelectedItem, true);
                                        this.click = false;
                                        return;
                                    }
                                    if (this.tmpSelectedItem != targetSlot) {
                                        // The cases mirror the hotbar ones: merge, place or swap,
                                        // matching-armor swap, and otherwise the source is
                                        // redrawn.
                                        if (this.items [targetSlot].block == this.items [this.tmpSelectedItem].block && this.items [targetSlot].count + (this.split ? this.items [this.tmpSelectedItem].count : 1) <= 100 && !this.items [targetSlot].block.ibaBuranie && (!this.items [targetSlot].block.ostatne || !(this.items [targetSlot].block.name == "Lantern")) && !this.items [targetSlot].block.oblecenie && !this.items [targetSlot].block.prsten) {
                                            this.items [targetSlot].count += (this.split ? this.items [this.tmpSelectedItem].count : 1);
                                            this.ShowItemInInventory (targetSlot, true);
                                            if (this.split) {
                                                this.RemoveItem (this.tmpSelectedItem, true);
                                            }
                                        } else if (this.items [targetSlot].block != this.items [this.tmpSelectedItem].block && (!this.items [targetSlot].block || this.split)) {
                                            if (this.split) {
                                                Item targetItem = this.items [targetSlot];
                                                this.items [targetSlot] = this.items [this.tmpSelectedItem];
                                                this.items [this.tmpSelectedItem] = targetItem;
                                                this.ShowItemInInventory (this.tmpSelectedItem, true);
                                            } else {
                                                this.items [targetSlot] = new Item (this.items [this.tmpSelectedItem].block, 1, this.items [this.tmpSelectedItem].hp);
                                            }
                                            this.ShowItemInInventory (targetSlot, true);
                                        } else if (this.typ == 0 && (this.tmpSelectedItem == 45 || this.tmpSelectedItem == 47 || this.tmpSelectedItem == 49) && this.items [targetSlot].block && this.items [targetSlot].block.oblecenie && this.items [targetSlot].block.oblecenie_typ == this.tmpSelectedItem - 40) {
                                            Item targetItem = this.items [targetSlot];
                                            this.items [targetSlot] = this.items [this.tmpSelectedItem];
                                            this.items [this.tmpSelectedItem] = targetItem;
                                            this.ShowItemInInventory (targetSlot, true);
                                            this.ShowItemInInventory (this.tmpSelectedItem, true);
                                        } else {
                                            this.ShowItemInInventory (this.tmpSelectedItem, true, 1);
                                        }
                                    } else if (this.items [this.selectedItem].block && this.items [this.tmpSelectedItem].block == this.items [this.selectedItem].block && this.items [this.tmpSelectedItem].count + ((!this.split) ? 1 : 0) < 100 && !this.items [this.tmpSelectedItem].block.ibaBuranie && (!this.items [this.tmpSelectedItem].block.ostatne || !(this.items [this.tmpSelectedItem].block.name == "Lantern")) && !this.items [this.tmpSelectedItem].block.oblecenie && !this.items [this.tmpSelectedItem].block.prsten) {
                                        this.items [targetSlot].count += ((!this.split) ? 2 : 1);
                                        this.ShowItemInInventory (targetSlot, true);
                                        this.RemoveItem (this.selectedItem, false);
                                    } else {
                                        this.ShowItemInInventory (this.tmpSelectedItem, true, 1);
                                    }
                                    // StartCrafting reruns after any release inside the grid, even
                                    // one that only redrew the source.
                                    this.StartCrafting ();
                                } else {
                                    this.ShowItemInInventory (this.tmpSelectedItem, true, 1);
                                }
                            } else if (releasePos.y < this.ReturnScreenYEq (404) && GameManager.survival && this.typ == 1) {
                                if (releasePos.x >= this.ReturnScreenXEq (301) && releasePos.x < this.ReturnScreenXEq (454) && releasePos.y >= this.ReturnScreenYEq (263) && releasePos.y < this.ReturnScreenYEq (404) && this.tmpSelectedItem != 59) {
                                    targetSlot = 50 + 3 * ((int)(releasePos.y - this.ReturnScreenYEq (263)) / this.ReturnScreenYEq (47)) + (int)((double)(releasePos.x - this.ReturnScreenXEq (301)) / (double)this.ReturnScreenXEq (51));
                                    if (this.tmpSelectedItem != targetSlot) {
                                        if (this.items [targetSlot].block == this.items [this.tmpSelectedItem].block && this.items [targetSlot].count + (this.split ? this.items [this.tmpSelectedItem].count : 1) <= 100 && !this.items [targetSlot].block.ibaBuranie && (!this.items [targetSlot].block.ostatne || !(this.items [targetSlot].block.name == "Lantern")) && !this.items [targetSlot].block.oblecenie && !this.items [targetSlot].block.prsten) {
                                            this.items [targetSlot].count += (this.split ? this.items [this.tmpSelectedItem].count : 1);
                                            this.ShowItemInInventory (targetSlot, true);
                                            if (this.split) {
                                                this.RemoveItem (this.tmpSelectedItem, true);
                                            }
                                        } else if (this.items [targetSlot].block != this.items [this.tmpSelectedItem].block && (!this.items [targetSlot].block || this.split)) {
                                            if (this.split) {
                                                Item targetItem = this.items [targetSlot];
                                                this.items [targetSlot] = this.items [this.tmpSelectedItem];
                                                this.items [this.tmpSelectedItem] = targetItem;
                                                this.ShowItemInInventory (this.tmpSelectedItem, true);
                                            } else {
                                                this.items [targetSlot] = new Item (this.items [this.tmpSelectedItem].block, 1, this.items [this.tmpSelectedItem].hp);
                                            }
                                            this.ShowItemInInventory (targetSlot, true);
                                        } else {
                                            this.ShowItemInInventory (this.tmpSelectedItem, true, 1);
                                        }
                                    } else if (this.items [this.selectedItem].block && this.items [this.tmpSelectedItem].block == this.items [this.selectedItem].block && this.items [this.tmpSelectedItem].count + ((!this.split) ? 1 : 0) < 100 && !this.items [this.tmpSelectedItem].block.ibaBuranie && (!this.items [this.tmpSelectedItem].block.ostatne || !(this.items [this.tmpSelectedItem].block.name == "Lantern")) && !this.items [this.tmpSelectedItem].block.oblecenie && !this.items [this.tmpSelectedItem].block.prsten) {
                                        this.items [targetSlot].count += ((!this.split) ? 2 : 1);
                                        this.ShowItemInInventory (targetSlot, true);
                                        this.RemoveItem (this.selectedItem, false);
                                    } else {
                                        this.ShowItemInInventory (this.tmpSelectedItem, true, 1);
                                    }
                                    this.StartCrafting ();
                                } else {
                                    this.ShowItemInInventory (this.tmpSelectedItem, true, 1);
                                }
                            } else if (releasePos.y < this.ReturnScreenYEq (406) && GameManager.survival && this.typ == 2) {
                                if ((releasePos.x >= this.ReturnScreenXEq (351) && releasePos.x < this.ReturnScreenXEq (453) && releasePos.y >= this.ReturnScreenYEq (359) && releasePos.y < this.ReturnScreenYEq (406)) || (releasePos.x >= this.ReturnScreenXEq (377) && releasePos.x < this.ReturnScreenXEq (428) && releasePos.y >= this.ReturnScreenYEq (261) && releasePos.y < this.ReturnScreenYEq (308))) {
                                    if (this.tmpSelectedItem != 63) {
                                        int furnaceSlot;
                                        if (releasePos.x >= this.ReturnScreenXEq (351) && releasePos.x < this.ReturnScreenXEq (453) && releasePos.y >= this.ReturnScreenYEq (359) && releasePos.y < this.ReturnScreenYEq (406)) {
                                            // Two input cells at 51 each: an offset of 0–50 gives
                                            // 60, and 51–101 gives 61.
                                            furnaceSlot = 60 + (int)((double)(releasePos.x - this.ReturnScreenXEq (351)) / (double)this.ReturnScreenXEq (51));
                                        } else {
                                            furnaceSlot = 62;
                                        }
                                        if (this.tmpSelectedItem != furnaceSlot) {
                                            if (this.items [furnaceSlot].block == this.items [this.tmpSelectedItem].block && this.items [furnaceSlot].count + (this.split ? this.items [this.tmpSelectedItem].count : 1) <= 100 && !this.items [furnaceSlot].block.ibaBuranie && (!this.items [furnaceSlot].block.ostatne || !(this.items [furnaceSlot].block.name == "Lantern")) && !this.items [furnaceSlot].block.oblecenie && !this.items [furnaceSlot].block.prsten) {
                                                this.items [furnaceSlot].count += (this.split ? this.items [this.tmpSelectedItem].count : 1);
                                                this.ShowItemInInventory (furnaceSlot, true);
                                                if (this.split) {
                                                    this.RemoveItem (this.tmpSelectedItem, true);
                                                }
                                            } else if (this.items [furnaceSlot].block != this.items [this.tmpSelectedItem].block && (!this.items [furnaceSlot].block || this.split)) {
                                                if (this.split) {
                                                    Item targetItem = this.items [furnaceSlot];
                                                    this.items [furnaceSlot] = this.items [this.tmpSelectedItem];
                                                    this.items [this.tmpSelectedItem] = targetItem;
                                                    this.ShowItemInInventory (this.tmpSelectedItem, true);
                                                } else {
                                                    this.items [furnaceSlot] = new Item (this.items [this.tmpSelectedItem].block, 1, this.items [this.tmpSelectedItem].hp);
                                                }
                                                this.ShowItemInInventory (furnaceSlot, true);
                                            } else {
                                                this.ShowItemInInventory (this.tmpSelectedItem, true, 1);
                                            }
                                        } else if (this.items [this.selectedItem].block && this.items [this.tmpSelectedItem].block == this.items [this.selectedItem].block && this.items [this.tmpSelectedItem].count + ((!this.split) ? 1 : 0) < 100 && !this.items [this.tmpSelectedItem].block.ibaBuranie && (!this.items [this.tmpSelectedItem].block.ostatne || !(this.items [this.tmpSelectedItem].block.name == "Lantern")) && !this.items [this.tmpSelectedItem].block.oblecenie && !this.items [this.tmpSelectedItem].block.prsten) {
                                            this.items [furnaceSlot].count += ((!this.split) ? 2 : 1);
                                            this.ShowItemInInventory (furnaceSlot, true);
                                            this.RemoveItem (this.selectedItem, false);
                                        } else {
                                            this.ShowItemInInventory (this.tmpSelectedItem, true, 1);
                                        }
                                        this.StartCrafting ();
                                    } else {
                                        this.ShowItemInInventory (this.tmpSelectedItem, true, 1);
                                    }
                                } else {
                                    this.ShowItemInInventory (this.tmpSelectedItem, true, 1);
                                }
                            } else if (this.typ == 4 && releasePos.x >= this.ReturnScreenXEq (223) && releasePos.x < this.ReturnScreenXEq (631) && releasePos.y >= this.ReturnScreenYEq (261) && releasePos.y < this.ReturnScreenYEq (308)) {
                                targetSlot = 82 + (int)((double)(releasePos.x - this.ReturnScreenXEq (223)) / (double)this.ReturnScreenXEq (51));
                                if (this.tmpSelectedItem != targetSlot) {
                                    // A drop is accepted only when the dragged block's name equals
                                    // Trader.priceName for this trader's ID, the goods slot eight
                                    // below (target - 8) holds at least one item, and the price
                                    // slot stays at or under 100. For example, dropping on 85
                                    // checks goods slot 77.
                                    if (this.items [this.tmpSelectedItem].block.name == Trader.priceName [this.trader.GetComponent<Trader> ().ID] && this.items [targetSlot - 8].count > 0 && this.items [targetSlot].count + (this.split ? this.items [this.tmpSelectedItem].count : 1) <= 100) {
                                        if (this.items [targetSlot].count == 0) {
                                            // An empty price slot gets a new Item with the dragged
                                            // block. Otherwise the moved count is added.
                                            this.items [targetSlot] = new Item (this.items [this.tmpSelectedItem].block, this.split ? this.items [this.tmpSelectedItem].count : 1, this.items [this.tmpSelectedItem].hp);
                                        } else {
                                            this.items [targetSlot].count += (this.split ? this.items [this.tmpSelectedItem].count : 1);
                                        }
                                        this.ShowItemInInventory (targetSlot, true);
                                        if (this.split) {
                                            this.RemoveItem (this.tmpSelectedItem, true);
                                        }
                                        // OdomkniZamkni gets the price column (target - 82) and
                                        // the new count, e.g. 3 for slot 85.
                                        this.trader.GetComponent<Trader> ().OdomkniZamkni (targetSlot - 82, this.items [targetSlot].count);
                                        // Moving currency out of another price slot updates that
                                        // slot's lock state as well.
                                        if (this.tmpSelectedItem >= 82 && this.tmpSelectedItem < 90) {
                                            this.trader.GetComponent<Trader> ().OdomkniZamkni (this.tmpSelectedItem - 82, this.items [this.tmpSelectedItem].count);
                                        }
                                    } else {
                                        this.ShowItemInInventory (this.tmpSelectedItem, true, 1);
                                    }
                                } else if (this.items [this.selectedItem].block && this.items [this.tmpSelectedItem].block == this.items [this.selectedItem].block && this.items [this.tmpSelectedItem].count + ((!this.split) ? 1 : 0) < 100 && this.items [this.tmpSelectedItem - 8].count > 0) {
                                    this.items [targetSlot].count += ((!this.split) ? 2 : 1);
                                    this.ShowItemInInventory (targetSlot, true);
                                    this.RemoveItem (this.selectedItem, false);
                                    this.trader.GetComponent<Trader> ().OdomkniZamkni (targetSlot - 82, this.items [targetSlot].count);
                                } else {
                                    this.ShowItemInInventory (this.tmpSelectedItem, true, 1);
                                }
                            } else {
                                this.ShowItemInInventory (this.tmpSelectedItem, true, 1);
                            }
                        } else if (GameManager.survival && releasePos.x > this.ReturnScreenXEq (785) && releasePos.x < this.ReturnScreenXEq (836) && releasePos.y > this.ReturnScreenYEq (336) && releasePos.y < this.ReturnScreenYEq (383) && this.tmpSelectedItem != 44 && this.tmpSelectedItem != 59 && this.tmpSelectedItem != 63) {
                            if (this.tmpSelectedItem == 48) {
                                // Slot 48 is removed whole, and the pet is told to UnFollow
                                // instead of anything being spawned.
                                this.RemoveItem (this.tmpSelectedItem, true);
                                FindObjectOfType<PetAI> ().UnFollow (petId, opica);
                            } else {
                                int lurePetId = 0;
                                if (!GameManager.mpl) {
                                    if (this.items [this.tmpSelectedItem].block.name == "Banana" || this.items [this.tmpSelectedItem].block.name == "Banana Pie" || this.items [this.tmpSelectedItem].block.name == "Banana Cake" || this.items [this.tmpSelectedItem].block.name == "Banana Shroom Cake") {
                                        lurePetId = 5;
                                    } else if (this.items [this.tmpSelectedItem].block.name == "Grains" || this.items [this.tmpSelectedItem].block.name == "Bread" || this.items [this.tmpSelectedItem].block.name == "Cereal Bread" || this.items [this.tmpSelectedItem].block.name == "Cereal Shroom Bread") {
                                        lurePetId = 1;
                                    } else if (this.items [this.tmpSelectedItem].block.name == "Mango" || this.items [this.tmpSelectedItem].block.name == "Mango Pie" || this.items [this.tmpSelectedItem].block.name == "Mango Cake" || this.items [this.tmpSelectedItem].block.name == "Mango Shroom Cake") {
                                        lurePetId = 2;
                                    } else if (this.items [this.tmpSelectedItem].block.name == "Limeberry" || this.items [this.tmpSelectedItem].block.name == "Limeberry Pie" || this.items [this.tmpSelectedItem].block.name == "Limeberry Cake" || this.items [this.tmpSelectedItem].block.name == "Limeberry Shroom Cake") {
                                        lurePetId = 4;
                                    } else if (this.items [this.tmpSelectedItem].block.name == "Raw Oyster" || this.items [this.tmpSelectedItem].block.name == "Raw Sailfish" || this.items [this.tmpSelectedItem].block.name == "Raw Turtle Meat" || this.items [this.tmpSelectedItem].block.name == "Squid Tentacle") {
                                        lurePetId = 12;
                                    }
                                }
                                Vector3i dropCenter = Vector3i.Floor (base.transform.position + base.transform.forward * 6f);
                                // A whole-stack drag spawns one object carrying the stack's count,
                                // then removes the slot. A slot with count 0 spawns nothing but is
                                // still removed.
                                if (this.split) {
                                    if (this.items [this.tmpSelectedItem].count > 0) {
                                        Sound.Play (Sound.clip [191], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                                        Vector3i dropPos = new Vector3i (dropCenter.x - 1 + UnityEngine.Random.Range (0, 3), dropCenter.y, dropCenter.z - 1 + UnityEngine.Random.Range (0, 3));
                                        dropPos.y = Map.instance.GetHigherEmptyY (dropPos);
                                        GameObject dropped = UnityEngine.Object.Instantiate<GameObject> (this._smallCube, new Vector3 (dropPos.x + 0.25f * UnityEngine.Random.Range (1, 4), dropPos.y + 0.25f * UnityEngine.Random.Range (1, 4), dropPos.z + 0.25f * UnityEngine.Random.Range (1, 4)), new Quaternion (0f, 0f, 0f, 0f));
                                        dropped.GetComponent<SmallCubeCollision> ().hp = this.items [this.tmpSelectedItem].hp;
                                        dropped.GetComponent<SmallCubeCollision> ().count = this.items [this.tmpSelectedItem].count;
                                        if (this.items [this.tmpSelectedItem].block.newItem && !this.items [this.tmpSelectedItem].block.IsBed ()) {
                                            dropped.GetComponent<SmallCubeCollision> ().block = this.items [this.tmpSelectedItem].block.newItem;
                                        } else {
                                            dropped.GetComponent<SmallCubeCollision> ().block = this.items [this.tmpSelectedItem].block;
                                        }
                                        if (lurePetId > 0) {
                                            this.PetZaBananom (lurePetId, dropped);
                                        }
                                    }
                                    this.RemoveItem (this.tmpSelectedItem, true);
                                } else {
                                    // A single drag spawns one object with no count set, because
                                    // the count was already lowered at press time. The scatter is
                                    // -1 to +1 cells, as for the drop key.
                                    Sound.Play (Sound.clip [191], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                                    Vector3i dropPos = new Vector3i (dropCenter.x - 1 + UnityEngine.Random.Range (0, 3), dropCenter.y, dropCenter.z - 1 + UnityEngine.Random.Range (0, 3));
                                    dropPos.y = Map.instance.GetHigherEmptyY (dropPos);
                                    GameObject dropped = UnityEngine.Object.Instantiate<GameObject> (this._smallCube, new Vector3 (dropPos.x + 0.25f * UnityEngine.Random.Range (1, 4), dropPos.y + 0.25f * UnityEngine.Random.Range (1, 4), dropPos.z + 0.25f * UnityEngine.Random.Range (1, 4)), new Quaternion (0f, 0f, 0f, 0f));
                                    dropped.GetComponent<SmallCubeCollision> ().hp = this.items [this.tmpSelectedItem].hp;
                                    if (this.items [this.tmpSelectedItem].block.newItem && !this.items [this.tmpSelectedItem].block.IsBed ()) {
                                        dropped.GetComponent<SmallCubeCollision> ().block = this.items [this.tmpSelectedItem].block.newItem;
                                    } else {
                                        dropped.GetComponent<SmallCubeCollision> ().block = this.items [this.tmpSelectedItem].block;
                                    }
                                    if (lurePetId > 0) {
                                        this.PetZaBananom (lurePetId, dropped);
                                    }
                                }
                            }
                            // StartCrafting reruns because the source may have been a grid or
                            // output slot.
                            this.StartCrafting ();
                        } else {
                            this.ShowItemInInventory (this.tmpSelectedItem, true, 1);
                        }
                        // Final cleanup of the dragged object for every drag path that did not
                        // return: a copy is destroyed, and a slot object is only released.
                        if (this.movItem && this.movItem.transform.name.EndsWith ("(Clone)")) {
                            UnityEngine.Object.DestroyImmediate (this.movItem);
                        } else {
                            this.movItem = null;
                        }
                    } else if (GameManager.survival && this.typ == 0 && releasePos.x >= this.ReturnScreenXEq (428) && releasePos.x < this.ReturnScreenXEq (530) && releasePos.y >= this.ReturnScreenYEq (310) && releasePos.y < this.ReturnScreenYEq (404)) {
                        if (this.items [this.selectedItem].block) {
                            int targetSlot = 40 + 2 * ((int)(releasePos.y - this.ReturnScreenYEq (310)) / this.ReturnScreenYEq (47)) + (int)((double)(releasePos.x - this.ReturnScreenXEq (428)) / (double)this.ReturnScreenXEq (51));
                            if (this.tmpSelectedItem == targetSlot) {
                                this.items [targetSlot] = new Item (this.items [this.selectedItem].block, 1, this.items [this.selectedItem].hp);
                                this.ShowItemInInventory (targetSlot, true);
                                this.RemoveItem (this.selectedItem, false);
                                this.StartCrafting ();
                            }
                        }
                    } else if (GameManager.survival && this.typ == 1 && releasePos.x >= this.ReturnScreenXEq (301) && releasePos.x < this.ReturnScreenXEq (454) && releasePos.y >= this.ReturnScreenYEq (263) && releasePos.y < this.ReturnScreenYEq (404)) {
                        if (this.items [this.selectedItem].block) {
                            int targetSlot = 50 + 3 * ((int)(releasePos.y - this.ReturnScreenYEq (263)) / this.ReturnScreenYEq (47)) + (int)((double)(releasePos.x - this.ReturnScreenXEq (301)) / (double)this.ReturnScreenXEq (51));
                            if (this.tmpSelectedItem == targetSlot) {
                                this.items [targetSlot] = new Item (this.items [this.selectedItem].block, 1, this.items [this.selectedItem].hp);
                                this.ShowItemInInventory (targetSlot, true);
                                this.RemoveItem (this.selectedItem, false);
                                this.StartCrafting ();
                            }
                        }
                    } else if (GameManager.survival && this.typ == 2 && ((releasePos.x >= this.ReturnScreenXEq (351) && releasePos.x < this.ReturnScreenXEq (453) && releasePos.y >= this.ReturnScreenYEq (359) && releasePos.y < this.ReturnScreenYEq (406)) || (releasePos.x >= this.ReturnScreenXEq (377) && releasePos.x < this.ReturnScreenXEq (428) && releasePos.y >= this.ReturnScreenYEq (261) && releasePos.y < this.ReturnScreenYEq (308)))) {
                        if (this.items [this.selectedItem].block) {
                            int targetSlot;
                            if (releasePos.x >= this.ReturnScreenXEq (351) && releasePos.x < this.ReturnScreenXEq (453) && releasePos.y >= this.ReturnScreenYEq (359) && releasePos.y < this.ReturnScreenYEq (406)) {
                                targetSlot = 60 + (int)((double)(releasePos.x - this.ReturnScreenXEq (351)) / (double)this.ReturnScreenXEq (51));
                            } else {
                                targetSlot = 62;
                            }
                            if (this.tmpSelectedItem == targetSlot) {
                                this.items [targetSlot] = new Item (this.items [this.selectedItem].block, 1, this.items [this.selectedItem].hp);
                                this.ShowItemInInventory (targetSlot, true);
                                this.RemoveItem (this.selectedItem, false);
                                this.StartCrafting ();
                            }
                        }
                    } else if ((this.typ == 0 && this.items [44].block && !this.items [44].block.bag) || (this.typ == 1 && this.items [59].block && !this.items [59].block.bag) || (this.typ == 2 && this.items [63].block && this.palivoTimer <= 0f && releasePos.x >= this.ReturnScreenXEq (172) && releasePos.x < this.ReturnScreenXEq (682))) {
                        if (releasePos.y < this.ReturnScreenYEq (238)) {
                            int targetSlot;
                            if (releasePos.y >= this.ReturnScreenYEq (5) && releasePos.y <= this.ReturnScreenYEq (52)) {
                                targetSlot = (int)((double)(releasePos.x - this.ReturnScreenXEq (172)) / (double)this.ReturnScreenXEq (51));
                            } else if ((releasePos.y >= this.ReturnScreenYEq (97) && releasePos.y < this.ReturnScreenYEq (144) && this.bag > 1) || (releasePos.y >= this.ReturnScreenYEq (144) && releasePos.y < this.ReturnScreenYEq (191) && this.bag > 0) || (releasePos.y >= this.ReturnScreenYEq (191) && releasePos.y < this.ReturnScreenYEq (238) && this.bag > -1)) {
                                targetSlot = column * (3 - (int)(releasePos.y - this.ReturnScreenYEq (97)) / this.ReturnScreenYEq (47)) + (int)((double)(releasePos.x - this.ReturnScreenXEq (172)) / (double)this.ReturnScreenXEq (51));
                            } else {
                                // A click outside the rows clears click and returns.
                                this.click = false;
                                return;
                            }
                            // The press and release must hit the same cell. The output block goes
                            // there as a new Item with count sub and the output's hp, and that
                            // cell becomes selected.
                            if (this.tmpSelectedItem == targetSlot) {
                                if (this.typ == 0) {
                                    this.items [targetSlot] = new Item (this.items [44].block, this.sub, this.items [44].hp);
                                } else if (this.typ == 1) {
                                    this.items [targetSlot] = new Item (this.items [59].block, this.sub, this.items [59].hp);
                                } else if (this.typ == 2) {
                                    this.items [targetSlot] = new Item (this.items [63].block, this.sub, this.items [63].hp);
                                }
                                this.ShowItemInInventory (targetSlot, true);
                                this.SetSelectedItem (targetSlot);
                                // VyberNovehoItemu(sub) runs before the output is removed, then
                                // StartCrafting. Typ 1 and 2 also call PuknutieZmenaInventory.
                                this.VyberNovehoItemu (this.sub);
                                if (this.typ == 0) {
                                    this.RemoveItem (44, false);
                                } else if (this.typ == 1) {
                                    this.RemoveItem (59, false);
                                } else if (this.typ == 2) {
                                    this.RemoveItem (63, false);
                                }
                                this.StartCrafting ();
                                if (this.typ == 1 || this.typ == 2) {
                                    this.builder.PuknutieZmenaInventory ();
                                }
                            }
                        }
                    } else if (this.typ == 3 && releasePos.y >= this.ReturnScreenYEq (191) && releasePos.y < this.ReturnScreenYEq (238) && releasePos.x >= this.ReturnScreenXEq (172) && releasePos.x < this.ReturnScreenXEq (682) && this.items [this.selectedItem].block) {
                        int targetSlot = 64 + (int)((double)(releasePos.x - this.ReturnScreenXEq (172)) / (double)this.ReturnScreenXEq (51));
                        if (this.tmpSelectedItem == targetSlot) {
                            this.items [targetSlot] = new Item (this.items [this.selectedItem].block, 1, this.items [this.selectedItem].hp);
                            this.ShowItemInInventory (targetSlot, true);
                            this.RemoveItem (this.selectedItem, false);
                        }
                    } else if (releasePos.x >= this.ReturnScreenXEq (222) && releasePos.x < this.ReturnScreenXEq (273) && releasePos.y >= this.ReturnScreenYEq (310) && releasePos.y < this.ReturnScreenYEq (357) && GameManager.survival && this.typ == 0 && this.items [44].block && this.items [44].block.bag) {
                        int bag_int = this.items [44].block.bag_int;
                        if (bag_int > this.bag) {
                            this.bag = bag_int;
                            this.DajBagNaChribet ();
                            this.ShowBag ();
                            this.items [46] = new Item (this.items [44].block, this.sub, this.items [44].hp);
                            this.ShowItemInInventory (46, true);
                        }
                        // Then VyberNovehoItemu(sub), RemoveItem(44, true) and StartCrafting run.
                        this.VyberNovehoItemu (this.sub);
                        this.RemoveItem (44, true);
                        this.StartCrafting ();
                    } else if (releasePos.x >= this.ReturnScreenXEq (273) && releasePos.x < this.ReturnScreenXEq (324) && releasePos.y >= this.ReturnScreenYEq (263) && releasePos.y < this.ReturnScreenYEq (404) && GameManager.survival && this.typ == 0 && this.items [44].block && this.items [44].block.oblecenie) {
                        int targetSlot = 45 + 2 * (int)((releasePos.y - this.ReturnScreenYEq (263)) / this.ReturnScreenYEq (47));
                        if (this.tmpSelectedItem == targetSlot && this.items [44].block.oblecenie_typ == targetSlot - 40) {
                            this.items [targetSlot] = new Item (this.items [44].block, 1, this.items [44].hp);
                            this.ShowItemInInventory (this.tmpSelectedItem, true);
                            this.VyberNovehoItemu (1);
                            this.RemoveItem (44, true);
                            this.StartCrafting ();
                        }
                    } else if (this.koscl && this.items [this.selectedItem].count > 0 && releasePos.x > this.ReturnScreenXEq (785) && releasePos.x < this.ReturnScreenXEq (836) && releasePos.y > this.ReturnScreenYEq (336) && releasePos.y < this.ReturnScreenYEq (383)) {
                        Sound.Play (Sound.clip [191], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                        int lurePetId = 0;
                        if (!GameManager.mpl) {
                            if (this.items [this.selectedItem].block.name == "Banana" || this.items [this.selectedItem].block.name == "Banana Pie" || this.items [this.selectedItem].block.name == "Banana Cake" || this.items [this.selectedItem].block.name == "Banana Shroom Cake") {
                                lurePetId = 5;
                            } else if (this.items [this.selectedItem].block.name == "Grains" || this.items [this.selectedItem].block.name == "Bread" || this.items [this.selectedItem].block.name == "Cereal Bread" || this.items [this.selectedItem].block.name == "Cereal Shroom Bread") {
                                lurePetId = 1;
                            } else if (this.items [this.selectedItem].block.name == "Mango" || this.items [this.selectedItem].block.name == "Mango Pie" || this.items [this.selectedItem].block.name == "Mango Cake" || this.items [this.selectedItem].block.name == "Mango Shroom Cake") {
                                lurePetId = 2;
                            } else if (this.items [this.selectedItem].block.name == "Limeberry" || this.items [this.selectedItem].block.name == "Limeberry Pie" || this.items [this.selectedItem].block.name == "Limeberry Cake" || this.items [this.selectedItem].block.name == "Limeberry Shroom Cake") {
                                lurePetId = 4;
                            } else if (this.items [this.selectedItem].block.name == "Raw Oyster" || this.items [this.selectedItem].block.name == "Raw Sailfish" || this.items [this.selectedItem].block.name == "Raw Turtle Meat" || this.items [this.selectedItem].block.name == "Squid Tentacle") {
                                lurePetId = 12;
                            }
                        }
                        Vector3i dropCenter = Vector3i.Floor (base.transform.position + base.transform.forward * 6f);
                        // Random.Range(0, 5) gives offsets from -2 to +2 on x and z, a wider
                        // spread than the drop key's -1 to +1.
                        Vector3i dropPos = new Vector3i (dropCenter.x - 2 + UnityEngine.Random.Range (0, 5), dropCenter.y, dropCenter.z - 2 + UnityEngine.Random.Range (0, 5));
                        dropPos.y = Map.instance.GetHigherEmptyY (dropPos);
                        GameObject dropped = UnityEngine.Object.Instantiate<GameObject> (this._smallCube, new Vector3 (dropPos.x + 0.25f * UnityEngine.Random.Range (1, 4), dropPos.y + 0.25f * UnityEngine.Random.Range (1, 4), dropPos.z + 0.25f * UnityEngine.Random.Range (1, 4)), new Quaternion (0f, 0f, 0f, 0f));
                        dropped.GetComponent<SmallCubeCollision> ().hp = this.items [this.selectedItem].hp;
                        if (this.items [this.selectedItem].block.newItem && !this.items [this.selectedItem].block.IsBed ()) {
                            dropped.GetComponent<SmallCubeCollision> ().block = this.items [this.selectedItem].block.newItem;
                        } else {
                            dropped.GetComponent<SmallCubeCollision> ().block = this.items [this.selectedItem].block;
                        }
                        if (lurePetId > 0) {
                            this.PetZaBananom (lurePetId, dropped);
                        }
                        this.RemoveItem (this.selectedItem, false);
                        // koscl is cleared so the next release does not repeat the drop.
                        this.koscl = false;
                    } else if (this.typ == 4 && releasePos.x >= this.ReturnScreenXEq (223) && releasePos.x < this.ReturnScreenXEq (631) && releasePos.y >= this.ReturnScreenYEq (261) && releasePos.y < this.ReturnScreenYEq (308)) {
                        int targetSlot = 82 + (int)((double)(releasePos.x - this.ReturnScreenXEq (223)) / (double)this.ReturnScreenXEq (51));
                        if (this.tmpSelectedItem == targetSlot && this.items [this.selectedItem].count > 0 && this.items [this.selectedItem].block.name == Trader.priceName [this.trader.GetComponent<Trader> ().ID] && this.items [targetSlot - 8].count > 0) {
                            this.items [this.tmpSelectedItem] = new Item (this.items [this.selectedItem].block, 1, this.items [this.selectedItem].hp);
                            this.ShowItemInInventory (this.tmpSelectedItem, true);
                            this.RemoveItem (this.selectedItem, false);
                            // The column recomputed from x equals tmpSelectedItem - 82, since
                            // press and release hit the same cell.
                            this.trader.GetComponent<Trader> ().OdomkniZamkni ((int)((double)(releasePos.x - this.ReturnScreenXEq (223)) / (double)this.ReturnScreenXEq (51)), this.items [this.tmpSelectedItem].count);
                        }
                    }
                } else if (VypinacGUI.vypni) {
                    // The accepted x range follows the multiplayer mode: 350–503 (three cells) for
                    // mpmode 1, 325–529 (four cells) for mpmode 2, and 172–682 otherwise.
                    if (((GameManager.mpl && GameManager.mpmode == 1) ? (releasePos.x >= this.ReturnScreenXEq (350) && releasePos.x < this.ReturnScreenXEq (503)) : ((GameManager.mpl && GameManager.mpmode == 2) ? (releasePos.x >= this.ReturnScreenXEq (325) && releasePos.x < this.ReturnScreenXEq (529)) : (releasePos.x >= this.ReturnScreenXEq (172) && releasePos.x < this.ReturnScreenXEq (682)))) && releasePos.y >= this.ReturnScreenYEq (5) && releasePos.y <= this.ReturnScreenYEq (52)) {
                        Sound.Play (Sound.clip [30], (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                        // The index is the offset from 172 divided by 51, with 25 added first in
                        // mpmode 1. For example, mpmode 2 at x 325 gives (325 - 172) / 51 = 3, the
                        // lowest slot the step keys reach in that mode.
                        this.SetSelectedItem ((int)((double)(releasePos.x - this.ReturnScreenXEq (172) + ((!GameManager.mpl || GameManager.mpmode != 1) ? 0f : this.ReturnScreenXEq (25))) / (double)this.ReturnScreenXEq (51)));
                    }
                }
                // click clears after every release that did not return early, ready for the next
                // press.
                this.click = false;
            }
        }
        // sinTimer counts down the seconds the selected item name stays shown. Crossing zero
        // clears the label once.
        if (this.sinTimer > 0f) {
            this.sinTimer -= Time.deltaTime;
            if (this.sinTimer <= 0f) {
                this.SetSelectedItemName (string.Empty);
            }
        }
        // Turning VypinacGUI.vypni off clears the label at once.
        if (!VypinacGUI.vypni && this.sinTimer > 0f) {
            this.sinTimer = 0f;
            this.SetSelectedItemName (string.Empty);
        }
        // Furnace fuel burns only while crafting is open and slot 63 holds a block. palivoTimer
        // and the Bar on child 0 fall by the same frame time.
        if (this.crafting && this.palivoTimer > 0f) {
            if (this.items [63].block) {
                float fuelStep = -Time.deltaTime;
                this.palivoTimer += fuelStep;
                this.furnace.transform.GetChild(0).GetComponent<Bar>().AddVal(fuelStep);
                // When fuel runs out, the shut-down happens once, guarded by child 1 still being
                // inactive.
                if (this.palivoTimer <= 0f) {
                    if (!this.furnace.transform.GetChild(1).gameObject.activeSelf) {
                        this.furnace.transform.GetChild(1).gameObject.SetActive(true);
                        // Every furnaceSound object is destroyed and every furnaceSmoke emitter
                        // has maxEmission set to 0.
                        GameObject[] furnaceSounds = GameObject.FindGameObjectsWithTag ("furnaceSound");
                        for (int i = 0; i < furnaceSounds.Length; i++) {
                            if (furnaceSounds [i]) {
                                UnityEngine.Object.Destroy (furnaceSounds [i]);
                            }
                        }
                        GameObject[] furnaceSmokes = GameObject.FindGameObjectsWithTag ("furnaceSmoke");
                        for (int i = 0; i < furnaceSmokes.Length; i++) {
                            if (furnaceSmokes [i]) {
                                furnaceSmokes [i].GetComponent<ParticleEmitter>().maxEmission = 0f;
                            }
                        }
                        // The furnace object is found by name from the floored furnacepos cell.
                        // For example, furnacepos (12.7, 3.0, 4.2) gives Furnace#12#3#4, and its
                        // FurnanceControl is switched off.
                        Vector3i furnaceCell = Vector3i.Floor(this.furnacepos);
                        GameObject.Find("Furnace#" + furnaceCell.x + "#" + furnaceCell.y + "#" + furnaceCell.z).GetComponentInChildren<FurnanceControl>().SetFurnanceActive(false);
                    }
                } else {
                    // While fuel remains, a furnaceSound is started only when none exists, so a
                    // new one begins only after the last is gone. Child 1 is hidden while burning.
                    if (GameObject.FindGameObjectsWithTag ("furnaceSound").Length == 0) {
                        Sound.Play (Sound.clip [133], "furnaceSound", (!this.playerGP) ? Sound.LISTENER.PC : Sound.LISTENER.GAMEPAD);
                    }
                    if (this.furnace.transform.GetChild(1).gameObject.activeSelf) {
                        this.furnace.transform.GetChild(1).gameObject.SetActive(false);
                    }
                }
            } else {
                // With slot 63 empty the furnace shuts down at once: sounds are destroyed, smoke
                // is stopped, child 1 is hidden and palivoTimer is zeroed.
                GameObject[] furnaceSounds = GameObject.FindGameObjectsWithTag ("furnaceSound");
                for (int i = 0; i < furnaceSounds.Length; i++) {
                    if (furnaceSounds [i]) {
                        UnityEngine.Object.Destroy (furnaceSounds [i]);
                    }
                }
                GameObject[] furnaceSmokes = GameObject.FindGameObjectsWithTag ("furnaceSmoke");
                for (int i = 0; i < furnaceSmokes.Length; i++) {
                    if (furnaceSmokes [i]) {
                        furnaceSmokes [i].GetComponent<ParticleEmitter>().maxEmission = 0f;
                    }
                }
                this.furnace.transform.GetChild(1).gameObject.SetActive(false);
                this.palivoTimer = 0f;
                // The Bar is drained by adding minus its current val.
                this.furnace.transform.GetChild(0).GetComponent<Bar>().AddVal(-this.furnace.transform.GetChild(0).GetComponent<Bar>().val);
                Vector3i furnaceCell = Vector3i.Floor(this.furnacepos);
                GameObject.Find("Furnace#" + furnaceCell.x + "#" + furnaceCell.y + "#" + furnaceCell.z).GetComponentInChildren<FurnanceControl>().SetFurnanceActive(false);
            }
        }
        // Lantern light is updated only in survival while the builder reports its lantern light
        // on.
        if (GameManager.survival) {
            if (this.builder.IsLampasSvetloOn()) {
                // The refresh runs on every column-th frame, and only while lampas exists.
                if (Time.frameCount % column == 0) {
                    if (this.lampas) {
                        // Both light intensities come from the lantern Bar as 0.4 + 0.6 * val /
                        // 72. So val 0 gives 0.4, val 36 gives 0.7 and val 72 gives 1.0.
                        this.builder.lampas.GetComponent<Light>().intensity = 0.4f + 0.6f * this.lampas.GetComponentInChildren<Bar>().val / 72f;
                        this.lanternChar.transform.GetChild(1).GetComponent<Light>().intensity = 0.4f + 0.6f * this.lampas.GetComponentInChildren<Bar>().val / 72f;
                        // SetBarLantern receives this frame's deltaTime on the frames when the
                        // refresh runs.
                        this.SetBarLantern(Time.deltaTime);
                    }
                }
            }
        }
        // selector_2 is hidden whenever crafting is closed.
        if (!this.crafting && this.selector_2.activeSelf) {
            this.selector_2.SetActive(false);
        }
    }
}
