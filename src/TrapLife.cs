/*
 * Gives a trap block in the survival level a life value mirrored in its map block's data byte,
 * shows it on a spawned enemy bar and decays it over time. Hit writes the remaining life back and
 * clears the block when life runs out.
 */
using UnityEngine;

public class TrapLife : MonoBehaviour, IDamegable {
    public int life, maxLife = 1000;
    private float cas;
    bool ft = true;
    public GameObject enemyBar;
    public bool kaput;
    Vector3i pos;
    byte data;
    public bool Kaput { get { return kaput; } set { kaput = value; } }
    public bool Pasca { get { return false; } set { } }

    void Update() {
        if (Application.loadedLevel != 2 || !GameManager.survival || GameState.IsPause || !GameState.IsPlaying) return;
        if (ft) {
            ft = false;
            pos = Vector3i.Floor(transform.position);
            data = Map.instance.GetBlock(pos).data;
            // Data d gives life d*100; data 0 gives maxLife.
            life = data == 0 ? maxLife : (int)(data * 100);
            cas = 0;
            GameObject go = (GameObject) Instantiate(enemyBar, transform.position, Quaternion.identity);
            go.transform.parent = gameObject.transform;
            for (int i = 0; i < go.transform.childCount; i++) {
                go.transform.GetChild(i).transform.position -= Vector3.up * 0.75f;
            }
        }
        // Sleep runs this clock 40 times faster, so decay comes every 0.375 s instead of 15 s.
        cas += Time.deltaTime * (GameState.sleep ? 40 : 1);
        if (cas > 15) {
            Hit(10, -1);
            cas = 0;
        }
    }

    public void Hit(int damage) {
        Hit(damage, 0);
    }

    public void Hit(float damage, int player) {
        // Player 0 hits land only 40% of the time. Any other index, including -1 from Update,
        // always lands.
        if (UnityEngine.Random.value > 0.6f || player != 0) {
            life -= (int)damage;
            GetComponentInChildren<EnemyBar>().ShowBar(player == 0);
            // Stored data is 1 plus whole hundreds of life, capped at 10: 1000 gives 10, 450 gives
            // 5, -50 gives 0.
            byte newData = (byte)Mathf.Min((int)(1 + life / 100f), 10);
            if (newData != data) {
                DataBlock block = Map.instance.GetBlock(pos);
                data = newData;
                block.data = data;
                Map.instance.SetBlock(pos, block);
            }
            if (life <= 0)
                MapBuilder.SetBlockAndRebuild(Map.instance, pos, new DataBlock());
        }
    }

    public void Hit(float damage, Vector3 enemy, int player, float force, float radius) {
        Hit(damage, player);
    }

    public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius) {

    }
}
