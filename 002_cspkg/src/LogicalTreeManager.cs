/*
 * Keeps one shared instance that finds which tree obstacle a click position lands on and
 * periodically sends a wind shake to every tree. IsTreeClickedAtPostion stores the hit tree in
 * curClickedTree, and ClickedTreeShake later shakes that stored tree, so the click test must run
 * first. WindBlowing does nothing until Initialize has run, because Initialize sets inited and
 * creates the random generator.
 */
using System;
using UnityEngine;

public class LogicalTreeManager
{
    public static readonly LogicalTreeManager Instance = new LogicalTreeManager();

    protected LogicalTree curClickedTree = null;

    private bool inited = false;

    private float startBlowTime = 0.0f;
    private System.Random rand;

    private LogicalTreeManager() { }

    public void Initialize()
    {
        if (inited)
            return;
        curClickedTree = null;
        startBlowTime = 0.0f;
        rand = new System.Random();

        inited = true;
    }

    /// <summary>
    /// Converts the Unity position to the hundredfold integer grid and scans the obstacle list in
    /// order, so the first tree whose crown contains the point wins. A miss returns false and
    /// leaves curClickedTree unchanged.
    /// </summary>
    public bool IsTreeClickedAtPostion(Vector3 pos)
    {
        HundredfoldIntPosition hipWorldPosition = WICore.UnityCoordToHundredfoldIntCoord(pos);
        for (int i = 0; i < LogicalWorld.Instance.Game.GameObstacleList.Count; ++i)
        {
            LogicalObstacle obstacle = LogicalWorld.Instance.Game.GameObstacleList[i];
            LogicalTree tree = obstacle as LogicalTree;
            if (null != tree && tree.IsInTreeCrownArea(hipWorldPosition))
            {
                curClickedTree = tree;
                return true;
            }
        }
        return false;
    }

    public void ClickedTreeShake()
    {
        if (null != curClickedTree)
        {
            curClickedTree.OnPlayerTouch();
        }
    }

    public void WindBlowing()
    {
        // Fires at most once per 10 seconds of Time.time. Since startBlowTime starts at 0, the
        // first blow happens once Time.time passes 10.
        if (inited && Time.time - startBlowTime > 10.0f)
        {
            LogicalTree.TreeShakeInfo shakeInfo = new LogicalTree.TreeShakeInfo();
            shakeInfo.curShakeType = LogicalTree.ETreeShakeType.ETST_Wind;
            shakeInfo.curShakeLvl = LogicalTree.ETreeShakeLevel.ETSL_Weak;
            // r is 0 to 29, and each third of that range picks one direction. For example, r = 15
            // gives Down. The last branch always matches when reached.
            int r = rand.Next(30);
            if (r < 10)
            {
                shakeInfo.curShakeDir = LogicalTree.ETreeShakeDirection.ETSD_Left;
            }
            else if (r < 20)
            {
                shakeInfo.curShakeDir = LogicalTree.ETreeShakeDirection.ETSD_Down;
            }
            else if (r < 30)
            {
                shakeInfo.curShakeDir = LogicalTree.ETreeShakeDirection.ETSD_Right;
            }

            // Every tree receives the same shakeInfo object, so all trees shake in the same
            // direction during one blow.
            for (int i = 0; i < LogicalWorld.Instance.Game.GameObstacleList.Count; ++i)
            {
                LogicalObstacle obstacle = LogicalWorld.Instance.Game.GameObstacleList[i];
                LogicalTree tree = obstacle as LogicalTree;
                if (null != tree)
                {
                    tree.OnWindBlow(shakeInfo);
                }
            }
            startBlowTime = Time.time;
        }
    }
}
