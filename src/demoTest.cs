/*
 * Test component that uses DOTween to animate a multiplier image and a floating coin label, spawns
 * coin icons that fly outward in a ring with a count set by the amount, and lays out a full circle
 * of icons. Both ring methods compute x with sin and y with cos, so index 0 sits straight above
 * the centre and later indices go clockwise. The Test methods try out ref, out and by-value
 * arguments.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class demoTest : MonoBehaviour
{
    public Transform cions;
    private bool isWaiting = false;
    private int bc = 2;
    public Toggle tg;
    public InputField input;
    private bool ok;
    public Transform test1111;
    int iconCount = 100;
    float fRadius = 100;
    private int temp = 1;
    void Start()
    {
        // The "#0.00" format always shows two decimals, so this logs "1.00".
        Debug.LogError(1.ToString("#0.00"));
    }

   private Animator anim;
   private float currentTime;
    Image multiple;
    Text coins;
    Button okBtn;
    private void OnClickOKBtn(){
        multiple = transform.Find("bg/bg/okBtn/multiple").GetComponent<Image>();
        multiple.sprite = ResourceManager.Instance.ResourceLoad<Sprite>("Icon/generalWin/" + 5 + "_m");
        multiple.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
        multiple.DOFade(1, 0.5f);//显示图片
        coins = transform.Find("bg/bg/bg/coinsNum").GetComponent<Text>();
        Vector3 oriPos = coins.transform.localPosition;
        Color oricolor = coins.GetComponent<Text>().color;
        coins.text = 10.ToString();

        coins.transform.DOLocalMoveY(oriPos.y + 100f, 0.5f).SetEase(Ease.Linear);
        // The label rises 100 units while fading out, then OnComplete puts back its position,
        // colour and a new value, leaving it ready to show again.
        coins.DOFade(0, 0.5f).OnComplete(()=> 
        {
            coins.gameObject.SetActive(true);
            coins.transform.localPosition = oriPos;
            coins.color = oricolor;
            coins.text = 50.ToString();
        });
    }
    public GameObject obj;
    public Transform tra;
    private void CreatCoins(int money)
    {
        // Coin count steps with the amount: 4 below 1000, 5 from 1000 to 4999, 6 from 5000 up; for
        // example, 3000 gives 5 coins spaced 72 degrees apart.
        int count = 0;
        if (money < 1000)
        {
            count = 4;
        }
        if (money >= 1000 && money < 5000)
        {
            count = 5;
        }
        if (money >= 5000)
        {
            count = 6;
        }
        float oneAngle = 360f / count;
        for (int i = 0; i < count; i++)
        {
            var obj = Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/UI/singleCoin"));
            obj.transform.parent = cions;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            // The z rotation is |angle*i - 360|, so i=0 gets 360 (the same as 0) and i=1 at 72
            // degrees gets 288.
            obj.transform.localEulerAngles = new Vector3(0, 0, Mathf.Abs(oneAngle * i - 360));
            // With fRadius 100 and 72 degrees, x is about 95.1 and y is about 30.9.
            float x = fRadius * Mathf.Sin(oneAngle * i * Mathf.Deg2Rad);
            float y = fRadius * Mathf.Cos(oneAngle * i * Mathf.Deg2Rad);
            obj.transform.DOLocalMove(new Vector3(x, y, 0f), 0.5f).SetEase(Ease.Linear).OnComplete(()=> 
            {

            });

        }
    }
    public void CreatCircle()
    {
        float oneAngle = 360f / iconCount;
        for (int i = 0; i < iconCount; i++)
        {
            // The local obj hides the field, so this.obj names the prefab.
            var obj = Instantiate(this.obj);
            // Passing false keeps the clone's local values, so the localPosition set next is
            // measured from tra.
            obj.transform.SetParent(tra, false);
            float x = fRadius * Mathf.Sin(oneAngle * i * Mathf.Deg2Rad);
            float y = fRadius * Mathf.Cos(oneAngle * i * Mathf.Deg2Rad);
            obj.transform.localPosition = new Vector3(x, y, 0);
            obj.transform.localEulerAngles = new Vector3(0, 0, Mathf.Abs(oneAngle * i - 360));
            obj.name = i.ToString();
        }
    }
    IEnumerator WaitThenLog()
    {
        while (isWaiting)
        {
            yield return null;
        }
        Debug.LogError(bc);
    }
    float times;
    public Button bt;
    static TweenCallback hy;
    void Update()
    {
    }
    void Test1(ref int _a)
    {
        _a = 0;
    }

    void Test2(out int _b)
    {
        _b = 0;
    }

    void Test3(int _c)
    {
        _c = 0;
    }
        

    void Test4(ref object _o)
    {
        _o = null;
    }

    void Test5(ref List<int> _list)
    {
        // The list is shared with the caller, so this change shows there; setting _list to null in
        // Test6 only affects its own parameter.
        _list[0] = 100;
    }

    void Test6(List<int> _list)
    {
        _list = null;
    }
}
