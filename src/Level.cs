/*
 * Keeps a player level and experience: Start loads them from Prefs, AddExp raises them, Save
 * writes them back, and all three skip this when GameManager.mpl is set. Each change is passed to
 * the inventory's level display through UpdateGfx.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    int Lvl;
    public float exp;
    Inventory inventory;
    public static Level instance;
    void Awake()
    {
    }
    void Start()
    {
        if (!GameManager.mpl)
        {
            level = Prefs.GetInt("level", 0);
            exp = Prefs.GetFloat("exp", 0);
            inventory = Inventory.instance;
            UpdateGfx();
        }
        instance = this;
    }
    public void UpdateGfx()
    {
        inventory.UpdateLevelGfx(level, exp, getExpOnCurLevel());
    }
    public void AddExp(float addexp)
    {
        if (!GameManager.mpl)
        {
            exp += addexp;
            // Only one level-up per call: at level 0 the threshold is 150, so 140 plus 20 leaves
            // exp 10 at level 1.
            if (exp >= getExpOnCurLevel())
            {
                exp -= getExpOnCurLevel();
                level++;
                Sound.Play(Sound.clip[34]);
                GetComponent<Animation>().Play();
            }
            UpdateGfx();
        }
    }
    public int level
    {
        get
        {
            // The backing field holds (level - bias) ^ value, and the getter undoes this, then
            // clamps the result to 0..999.
            const int value = 36746545;
            const int bias = 96385245;
            return Mathf.Clamp((Lvl ^ value) + bias, 0, 999);
        }
        set
        {
            Lvl = value - 96385245 ^ 36746545;
        }
    }
    public void Save()
    {
        // Split-screen never loads the level, so it leaves the survival game's keys alone.
        if (!GameManager.mpl)
        {
            Prefs.SetInt("level", level);
            Prefs.SetFloat("exp", exp);
        }
    }
    float getExpOnCurLevel()
    {
        // Grows 15% per level: 150 at level 0, 172.5 at level 1.
        return 150 * Mathf.Pow(1.15f, level);
    }

    public int GetScore()
    {
        // Whole levels count 1000 each, plus progress in thousandths, so level 3 at half the
        // threshold scores 3500.
        return level * 1000 + (int)(1000f * exp / getExpOnCurLevel());
    }
}
