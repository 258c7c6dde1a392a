/*
 * Places one hidden block, once map generation is over. Island 49 gets HiddenBlock01 and island 22
 * gets HiddenBlock02, each at a fixed cell. The component then removes itself, so it acts only
 * once, even on other islands.
 */
using UnityEngine;

public class HiddenCube : MonoBehaviour
{
    int islandID;
    Block hidden1, hidden2;

    void Update()
    {
        if (!GameInitializer.generatingMap)
        {
            hidden1 = BlockSet.instance.FindBlock("HiddenBlock01");
            hidden2 = BlockSet.instance.FindBlock("HiddenBlock02");

            islandID = GameManager.GetIslandID();
            if (islandID == 49)
            {
                MapBuilder.SetBlockAndRebuild(Map.instance, new Vector3i(166, 56, 71), new DataBlock(hidden1));
            }
            else if (islandID == 22)
            {
                MapBuilder.SetBlockAndRebuild(Map.instance, new Vector3i(230, 5, 230), new DataBlock(hidden2));
            }

            Destroy(this);
        }
    }
}
