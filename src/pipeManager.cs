/*
 * Builds the pipe scene. InitData measures this RectTransform and derives the start and end
 * positions. InitPipe, InitMineral and InitNpc then create the pipe, the worker and two npc
 * prefabs, adding the pipeMove, npcMoveControl and npc1MoveControl components. StartWork starts
 * all three movers. Awake publishes this component as the static instance. LevelUpResetUI destroys
 * the spawned objects, restores pipeParent and rebuilds them without re-running InitData, so the
 * positions computed at Start are reused.
 */
using UnityEngine;
using UnityEngine.UI;
public class pipeManager : MonoBehaviour
{
    //pipe上方表现
    public static pipeManager instance=null;
    public Transform rightHouse;
    public Transform mineral;

    [HideInInspector]
    public Vector3 pipeOriLocalPos;
    [HideInInspector]
    public Vector3 npcOriLocalPos1;
    [HideInInspector]
    public Vector3 npc1OriLocalPos1;
    [HideInInspector]
    public Vector3 npc1OriLocalPos2;
    [HideInInspector]
    public Vector3 npcEndLocalPos1;
    [HideInInspector]
    public Vector3 npcEndLocalPos2;
    [HideInInspector]
    public Transform pipeParent;
    [HideInInspector]
    public Vector3 pipeParentOriPos;
    [HideInInspector]
    public Vector3 pipeParentEndPos;
    Transform workerParent;
    /// <summary>
    /// Height of this object's RectTransform, used as the vertical travel distance for the pipe
    /// parent and npc1.
    /// </summary>
    float pipeHight;
    //pipe延Y轴偏移量
    float pipeOffsetY = 30;
    float rightHouseOffsetX = 110;
    float mineralOffsetX = 240;
    
    GameObject curPipe;
    GameObject curNpc;
    GameObject curNpc1;
    GameObject worker;
    int npcIndex;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        UpdataUI();
    }
    void InitMineral()
    {
        // Always loads mineral_0 and worker_0; only the npc prefabs change with each rebuild.
        Sprite mineralSprite = ResourceManager.Instance.ResourceLoad<Sprite>("Prefabs/mineral/mineral_0");
        mineral.GetComponent<Image>().sprite = mineralSprite;
        mineral.GetComponent<Image>().SetNativeSize();
        worker = Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/worker/worker_0"));
        worker.transform.SetParent(workerParent);
        worker.transform.localPosition = Vector3.zero;
        worker.transform.localScale = Vector3.one;
    }
    void InitPipe()
    {
        if (curPipe==null)
        {
            curPipe = Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/pipe/pipe_0"));
            curPipe.transform.SetParent(pipeParent);
            curPipe.transform.localPosition = pipeOriLocalPos;
            curPipe.transform.localScale = Vector3.one;
            curPipe.AddComponent<pipeMove>();
            // Places the npc on top of the pipe, half the pipe height rounded up above the pipe
            // origin. A pipe 81 high gives 41, so with pipeOriLocalPos.y at 230 the npc starts at
            // 271.
            int tempHight = Mathf.CeilToInt(curPipe.GetComponent<RectTransform>().sizeDelta.y / 2);
            npcOriLocalPos1 = new Vector3(0, tempHight + pipeOriLocalPos.y, 0);
        }
        else
        {
            curPipe.transform.localPosition = pipeOriLocalPos;
        }
       
    }
    void InitNpc()
    {
        curNpc = Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/npc/npc_" + npcIndex));
        curNpc.transform.SetParent(pipeParent);
        curNpc.transform.localPosition = npcOriLocalPos1;
        curNpc.transform.localScale = Vector3.one;
        curNpc.AddComponent<npcMoveControl>();
        // As the first child of pipeParent, the npc is drawn behind the pipe.
        curNpc.transform.SetAsFirstSibling();
        curNpc1 = Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/npc/npc1_" + npcIndex));
        curNpc1.transform.SetParent(this.transform.parent);
        curNpc1.transform.localPosition = npc1OriLocalPos1;
        curNpc1.transform.localScale = Vector3.one;
        curNpc1.AddComponent<npc1MoveControl>();
        curNpc1.transform.SetAsLastSibling();
        // npc1 goes last, then this object is moved after it, so this object draws over npc1.
        this.transform.SetAsLastSibling();
        // Advances after both loads, so the first build uses npc_0 and npc1_0 and the first
        // level-up rebuild uses npc_1 and npc1_1.
        npcIndex++;

    }
    public void UpdataUI()
    {
        InitData();
        InitPipe();
        InitMineral();
        InitNpc();
        StartWork();
    }
    void StartWork()
    {
        curPipe.GetComponent<pipeMove>().StartWork();
        curNpc.GetComponent<npcMoveControl>().StartWork();
        curNpc1.GetComponent<npc1MoveControl>().StartWork();
    }
    void InitData()
    {
        pipeHight = transform.GetComponent<RectTransform>().sizeDelta.y;
        int tempHight = Mathf.CeilToInt(pipeHight/ 2) ;
        // The pipe starts half this object's height plus 30 above its center, so a height of 400
        // gives 200 + 30 = 230.
        pipeOriLocalPos = new Vector3(0, tempHight+pipeOffsetY, 0);
        npc1OriLocalPos1 = new Vector3(transform.localPosition.x, 85+transform.localPosition.y, 0);
        // npc1 starts 85 above this object in the parent's space, and its second position is one
        // pipe height lower.
        npc1OriLocalPos2 = new Vector3(npc1OriLocalPos1.x, npc1OriLocalPos1.y - pipeHight, 0);
        npcEndLocalPos1 = new Vector3(rightHouse.localPosition.x - rightHouseOffsetX, rightHouse.localPosition.y, 0);
        // The npc end points lie 110 left of rightHouse and 240 left of mineral.
        npcEndLocalPos2 = new Vector3(mineral.localPosition.x - mineralOffsetX, mineral.localPosition.y, 0);
        pipeParent = transform.Find("pipeParent");
        workerParent = mineral.Find("woker");
        pipeParentOriPos = pipeParent.localPosition;
        // The pipe parent's end position is its start lowered by one pipe height.
        pipeParentEndPos = new Vector3(pipeParent.localPosition.x, pipeParent.localPosition.y - pipeHight, 0);



    }


    //-------------------------------------------------------------------------------------------------------------
    public void LevelUpResetUI()
    {
        DestroyImmediate(curNpc);
        curNpc = null;
        DestroyImmediate(curNpc1);
        curNpc1 = null;
        // Clearing curPipe makes InitPipe instantiate a fresh pipe and recompute npcOriLocalPos1
        // instead of only moving the old one.
        DestroyImmediate(curPipe);
        curPipe = null;
        DestroyImmediate(worker);
        worker=null;
        // Returns pipeParent to the position recorded by InitData, which is not re-run during a
        // rebuild.
        pipeParent.localPosition = pipeParentOriPos;
        InitPipe();
        InitMineral();
        InitNpc();
        StartWork();
    }
    public void ResetDT()
    {
        LevelUpResetUI();
    }
}
