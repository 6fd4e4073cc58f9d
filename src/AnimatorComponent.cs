/*
 * Finds the car model's door, skylight, trunk and shell-light nodes by looking up their paths in a
 * node table, then returns the animated parts to their resting state. InitComponent must run
 * before CheckAllAnimator, because it builds aniList from the six door, skylight and trunk nodes;
 * the four shell-light nodes are found but are not added to that list.
 * ForciblyRecoverCarDoorAnimator starts a coroutine that checks each listed node's ModelPoint once
 * per frame. Menu clicks stay blocked until every node reports IsTrigger false, and then the
 * callback runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 负责车身模型动画的切换
/// </summary>
public class AnimatorComponent : BaseComponent
{
    private Transform doorFrontLeft;//前左车门
    private Transform doorFrontRight;//前右车门
    private Transform doorBackLeft;//后左车门
    private Transform doorBackRight;//后右车门
    private Transform skylight;//天窗
    private Transform trunk;//后备箱
    private Transform shellFrontLeft;//前外壳灯 
    private Transform shellFrontRight;//前外壳灯 
    private Transform shellBackLeft;//后外壳灯 
    private Transform shellBackRight;//后外壳灯 

    //保存需要播放动画的节点
    List<Transform> aniList;

    public AnimatorComponent()
    {
        componentType = COMPONENT_TYPE.AnimatorComponent;
    }
    /// <summary>
    /// 初始化节点
    /// </summary>
    public override void InitComponent()
    {
        base.InitComponent();
        TableManager tableManager = TableManager.Instance();
        // Each node is found by taking the CarNodeTable row for its CarNodeName and passing that
        // row's NodePath to Find under the car model.
        doorFrontLeft = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.Ani_DoorFL).NodePath);
        doorFrontRight = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.Ani_DoorFR).NodePath);
        doorBackLeft = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.Ani_DoorBL).NodePath);
        doorBackRight = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.Ani_DoorBR).NodePath);
        skylight = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.Ani_Skylight).NodePath);
        trunk = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.Ani_Trunk).NodePath);
        // The list is rebuilt on every call in a fixed order, and CheckAllAnimator looks only at
        // these six entries.
        aniList = new List<Transform>();
        aniList.Add(doorFrontLeft);
        aniList.Add(doorFrontRight);
        aniList.Add(doorBackLeft);
        aniList.Add(doorBackRight);
        aniList.Add(skylight);
        aniList.Add(trunk);
        shellFrontLeft = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.Shell_LightFL).NodePath);
        shellFrontRight = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.Shell_LightFR).NodePath);
        shellBackLeft = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.Shell_LightBL).NodePath);
        shellBackRight = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.Shell_LightBR).NodePath);

    }


    public override void Update()
    {
        base.Update();
    }

    public delegate void CarTestCallBack();
    /// <summary>
    /// 复位动画是通过Trigger自动播放完成的，所以只盘Trigger状态
    /// </summary>
    /// <param name="callback"></param>
    public void ForciblyRecoverCarDoorAnimator(CarTestCallBack callback)
    {
        // This runs as a coroutine so the checks are spread across frames, and the callback runs
        // only after the loop ends.
        Tool.Instance().StartCustomCoroutine(CheckAllAnimator(callback));
    }

    public IEnumerator CheckAllAnimator(CarTestCallBack callback)
    {
        MainMenu.canClick = false;
        int finishedCount = 0;
        // A part that cannot play counts as finished once it is closed.
        while (finishedCount < aniList.Count)
        {
            //每次都必须重置标识位，否则会导致意外
            finishedCount = 0;
            // Example: if four parts have settled and two are still triggered, finishedCount ends
            // the pass at 4, which is below 6, so the coroutine waits one frame and checks again.
            for (int i = 0; i < aniList.Count; i++)
            {
                if (aniList[i].GetComponent<ModelPoint>().CanPlayAnimation)
                {
                    if (aniList[i].GetComponent<ModelPoint>().IsTrigger == false)
                    {
                        finishedCount++;
                    }
                    else
                    {
                        // A part that is still triggered has AniMethod called again on every pass
                        // until its IsTrigger becomes false.
                        aniList[i].GetComponent<ModelPoint>().AniMethod();
                    }
                }
                else if (aniList[i].GetComponent<ModelPoint>().IsTrigger == false)
                {
                    finishedCount++;
                }
            }
            yield return null;
        }
        // Clicks are enabled again before the callback, so the callback runs while the menu
        // accepts clicks.
        MainMenu.canClick = true;
        callback();
    }

    public string HasModelPoint(Transform target)
    {
        // Returns the string "yes" if the target has a ModelPoint, and "no" otherwise.
        if (target.GetComponent<ModelPoint>() != null)
        {
            return "yes";
        }
        else
        {
            return "no";
        }
    }
}
