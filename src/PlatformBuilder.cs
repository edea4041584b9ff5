/*
 * Builds a level's walkable path when the object wakes, placing copies of a platform prefab in a
 * row along x from the start marker toward the end marker. platformLevel picks how wide the random
 * gaps can be. Each placed platform becomes the base for the next gap, and later steps are
 * shortened so the row stops at endPoint.x - 11. The island builder works the same way, but with
 * wider gaps and a random rise or fall at each step. Copies are made with Instantiate and no
 * parent.
 */
using UnityEngine;

/// <summary>
/// Values of platformLevel other than 0, 1 and 2 match no case, so no platforms are placed.
/// </summary>
public class PlatformBuilder : MonoBehaviour {

    //平台间最小距离常量
    private const int platformMinDis = 11;
    //岛间最小距离常量
    private const int islandMinDis = 20;
    //云和岛最小距离常量
    private const int bridgeMinDis = 55;
    //玩家最大跳跃距离
    private const int playerJumpDis = 40;
    //玩家最大跳跃高度
    private const int playerJumpHeight = 9;
    //平台之间的最小间距判断
    private const int minDis = 7;

    //平台预制件
    public Transform normalPlatform;
    //岛预制件
    public Transform island;
    //云预制件
    public Transform bridge;
    //起始点
    public Transform startpoint;
    //结束点
    public Transform endpoint;
    //平台的难度类型（初级，中级，高级）
    public int platformLevel;

    private int platformRandomDis;

    void Awake()
    {
        // The startpoint and endpoint markers must be assigned. Running in Awake places the
        // platforms before any Start runs.
        NormalPlatformBuilder(startpoint.position, endpoint.position, platformLevel);
    }
    
    /**
     * 绿色平台建造
     * @param 平台的起始点
     * @param 平台的终止点
     * @param 平台的难度类型
     */
    private void NormalPlatformBuilder(Vector3 startPoint, Vector3 endPoint, int difficult)
    {
        //每次生成平台后储存生成的新平台的值
        Vector3 curPoint = startPoint;
        // The first step is never shortened; it can land up to 7 units past the end margin.
        bool isFirst = true;
        // Only x of diff is ever set, so every platform keeps the start marker's y and z.
        Vector3 diff = Vector3.zero;
        // Gap choices by level: 0 gives 11 or 18, 1 gives 11, 18 or 25, and 2 gives 11 or 18
        // again.
        switch (difficult)
        {
                
            case 0:     //简单难度，生成方法。
                // Platforms continue while another minimum-spaced step still fits before the end
                // margin.
                while (curPoint.x + platformMinDis < endPoint.x - platformMinDis)
                {
                    //先实例化平台
                    GameObject platform = (GameObject)Instantiate(normalPlatform.gameObject);
                    // Example with start x 0 and end x 60: steps of 18 give x 18 and 36. The next
                    // 18 would pass 49, so it is cut to 13 and lands at 49. Then 60 < 49 fails and
                    // the loop ends.
                    if (isFirst)
                    {
                        //随机偏移量
                        diff.x = platformMinDis + 7 * Random.Range(0, 2);
                    }
                    else
                    {
                        //除第一个平台外生成其他平台前会判断是否能走到，这一步为可以走到结束点就生成随机平台，不能就生成结束点平台
                        diff.x = platformMinDis + 7 * Random.Range(0, 2);
                        // A step that would pass endPoint.x - 11 is shortened so the last platform
                        // lands just on that margin.
                        if ((diff + curPoint).x > (endPoint.x - platformMinDis))
                        {
                            diff.x = endPoint.x - platformMinDis - curPoint.x;
                        }
                    }
                    platform.transform.position = curPoint + diff;
                    // Y is reset to the start height each time, while z carries over from the
                    // placed platform.
                    curPoint = new Vector3(platform.transform.position.x, startPoint.y, platform.transform.position.z);
                    isFirst = false;
                }
                break;

            case 1:     //一般难度，生成方法。
                while (curPoint.x + platformMinDis < endPoint.x - platformMinDis)
                {
                    GameObject platform = (GameObject)Instantiate(normalPlatform.gameObject);
                    if (isFirst)
                    {
                        // Random.Range(0, 3) on ints yields 0, 1 or 2, so this level adds a
                        // 25-unit gap.
                        diff.x = platformMinDis + 7 * Random.Range(0, 3);
                    }
                    else
                    {
                        diff.x = platformMinDis + 7 * Random.Range(0, 3);
                        if ((diff + curPoint).x > (endPoint.x - platformMinDis))
                        {
                            diff.x = endPoint.x - platformMinDis - curPoint.x;
                        }
                    }
                    platform.transform.position = curPoint + diff;
                    curPoint = new Vector3(platform.transform.position.x, startPoint.y, platform.transform.position.z);
                    isFirst = false;
                }
                break;

            case 2:     //高级难度，生成方法。
                // This loop and its gaps match the level 0 case exactly.
                while (curPoint.x + platformMinDis < endPoint.x - platformMinDis)
                {
                    GameObject platform = (GameObject)Instantiate(normalPlatform.gameObject);
                    if (isFirst)
                    {
                        diff.x = platformMinDis + 7 * Random.Range(0, 2);
                    }
                    else
                    {
                        diff.x = platformMinDis + 7 * Random.Range(0, 2);
                        if ((diff + curPoint).x > (endPoint.x - platformMinDis))
                        {
                            diff.x = endPoint.x - platformMinDis - curPoint.x;
                        }
                    }
                    // The same placement and clipping as level 0 follow.
                    platform.transform.position = curPoint + diff;
                    curPoint = new Vector3(platform.transform.position.x, startPoint.y, platform.transform.position.z);
                    isFirst = false;
                }
                break;
        }
    }
    
    /**
     * 岛建造
     * @param 岛的起始点         
     * @param 岛的终止点     
     * @param 岛的难度类型
     */
    private void IslandBuilder(Vector3 startPoint, Vector3 endPoint, int difficult)
    {
        //每次生成平台后储存生成的新平台的值
        Vector3 curPoint = startPoint;
        switch (difficult)
        {

            // The step is at most 32, under the 33 margin, so no island passes endPoint.x.
            case 0:     //简单难度，生成方法。
                // Islands are spaced 20 to 32 along x and moved by -4 to 3 in y; Random.Range on
                // ints excludes the upper bound.
                while (curPoint.x + islandMinDis + 13 < endPoint.x)
                {
                    GameObject newIsland = (GameObject)Instantiate(island.gameObject);
                    newIsland.transform.position = curPoint + Vector3.right * Random.Range(islandMinDis, islandMinDis + 13)
                                                        + Vector3.up * Random.Range(-4, 4);
                    // Unlike platforms, the new island's y is kept as the next base, so heights
                    // drift step by step.
                    curPoint = newIsland.transform.position;
                }
                break;

            case 1:
                // Gaps run from 20 to 39 against a margin of 40, so the last island stays before
                // the end marker.
                while (curPoint.x + islandMinDis + 20 < endPoint.x)
                {
                    GameObject newIsland = (GameObject)Instantiate(island.gameObject);
                    newIsland.transform.position = curPoint + Vector3.right * Random.Range(islandMinDis, playerJumpDis)
                                                        + Vector3.up * Random.Range(-4, 4);
                    curPoint = newIsland.transform.position;
                }
                break;

            case 2:     //高级难度，生成方法。
                // Gaps run from 20 to 59 against a margin of 60, which again keeps islands before
                // endPoint.x.
                while (curPoint.x + islandMinDis + playerJumpDis < endPoint.x)
                {
                    GameObject newIsland = (GameObject)Instantiate(island.gameObject);
                    newIsland.transform.position = curPoint + Vector3.right * Random.Range(islandMinDis, playerJumpDis+20)
                                                        + Vector3.up * Random.Range(-4, 4);
                    curPoint = newIsland.transform.position;
                }
                break;
        }
    }
    /**
     * 云建造     用在平台和岛之间
     * @param 岛的起始点         
     * @param 岛的终止点     
     * @param 岛的难度类型
     */
    private void BridgeBuilder(Vector3 startPoint, Vector3 endPoint, int difficult)
    {

    }
}
