/*
 * Bottom tab bar that switches between three panels: mineral, group and person. Each tab has a yes
 * and a no button that both call the same handler. The handler ignores repeat clicks on the
 * current tab, swaps the highlighted icon and calls ShowWin. ShowWin instantiates each panel from
 * its prefab on first use as a sibling of this bar, reactivates it on later visits, hides other
 * panels and moves the panel, then the bar, to the end of the sibling list so the bar stays drawn
 * on top. Start selects the mineral tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class switchWinControl : MonoBehaviour
{

    private Transform mineralIcon;
    private Transform groupIcon;
    private Transform personIcon;
    private GameObject mineralWin;
    private GameObject groupWin;
    private GameObject personWin;
    private enum btnOpening
    {
        none,
        mineral,
        group,
        person
    }
    /// <summary>
    /// Starts as none, so the first OnClickMineral from Start passes the repeat check.
    /// </summary>
    btnOpening curBtnOpening;
    /// <summary>
    /// Each handler returns at once while this is true and clears it after switching.
    /// </summary>
    private bool downing;
    void Start()
    {
        InitUI();
        OnClickMineral();
    }

    private void InitUI()
    {
        // Sizes the parent, which also hosts the panels, to the current screen dimensions.
        transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(UItoolTip.Instance.curSceenWidth, UItoolTip.Instance.curScreenHeight);
        mineralIcon = transform.Find("mineral");
        groupIcon = transform.Find("group");
        personIcon = transform.Find("person");


        // The yes and no buttons of a tab call the same handler, so the tab responds whichever
        // image is showing.
        mineralIcon.Find("yes").GetComponent<Button>().onClick.AddListener(OnClickMineral);
        mineralIcon.Find("no").GetComponent<Button>().onClick.AddListener(OnClickMineral);
        groupIcon.Find("yes").GetComponent<Button>().onClick.AddListener(OnClickGroup);
        groupIcon.Find("no").GetComponent<Button>().onClick.AddListener(OnClickGroup);
        personIcon.Find("yes").GetComponent<Button>().onClick.AddListener(OnClickPerson);
        personIcon.Find("no").GetComponent<Button>().onClick.AddListener(OnClickPerson);
    }

    void OnClickMineral()
    {
        if (downing) return;
        // A click on the tab that is already open does nothing.
        if (curBtnOpening == btnOpening.mineral) { downing = false; return; }
        curBtnOpening = btnOpening.mineral;
        ChangeShowIcon(mineralIcon);
        ShowWin(curBtnOpening);
        downing = false;
    }

    void OnClickGroup()
    {
        if (downing) return;
        if (curBtnOpening == btnOpening.group) { downing = false; return; }
        curBtnOpening = btnOpening.group;
        ChangeShowIcon(groupIcon);
        ShowWin(curBtnOpening);
        downing = false;
    }

    void OnClickPerson()
    {
        if (downing) return;
        if (curBtnOpening == btnOpening.person) { downing = false; return; }
        curBtnOpening = btnOpening.person;
        ChangeShowIcon(personIcon);
        ShowWin(curBtnOpening);
        downing = false;
    }

    private void ShowWin(btnOpening btn)
    {
        switch (btn)
        {
            case btnOpening.mineral:
                // Each panel is created once and reused; later visits only reactivate the existing
                // instance.
                if (mineralWin == null)
                {
                    mineralWin = GameObject.Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/UI/mineralBg"));
                    mineralWin.transform.SetParent(transform.parent);
                    mineralWin.transform.localPosition = Vector3.zero;
                    mineralWin.transform.localScale = Vector3.one;
                   
                }
                else
                {
                    mineralWin.SetActive(true);
                }
                // Hiding the other panels keeps only the chosen one visible.
                if (groupWin != null) groupWin.SetActive(false);
                if (personWin != null) personWin.SetActive(false);
                // Moving the panel and then the bar to the last sibling position draws the panel
                // over the others and the bar over the panel.
                mineralWin.transform.SetAsLastSibling();
                this.transform.SetAsLastSibling();
                break;
            case btnOpening.group:
                if (groupWin == null)
                {
                    groupWin = GameObject.Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/UI/DigClub"));
                    groupWin.transform.SetParent(transform.parent);
                    groupWin.transform.localPosition = Vector3.zero;
                    groupWin.transform.localScale = Vector3.one;
                    // DigClubWin is attached in code; on later visits its InitData reloads the
                    // panel before it is shown.
                    groupWin.AddComponent<DigClubWin>();
                }
                else
                {
                    groupWin.GetComponent<DigClubWin>().InitData();
                    groupWin.SetActive(true);
                }
                // Only the person panel is hidden here. The mineral panel stays active underneath,
                // drawn below the group panel because of the sibling order set next.
                if (personWin != null) personWin.SetActive(false);
                groupWin.transform.SetAsLastSibling();
                this.transform.SetAsLastSibling();
                break;
            case btnOpening.person:
                if (personWin == null)
                {
                    personWin = GameObject.Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/UI/PersonCenter"));
                    personWin.transform.SetParent(transform.parent);
                    personWin.transform.localPosition = Vector3.zero;
                    personWin.transform.localScale = Vector3.one;
                    personWin.AddComponent<personCenterWin>();
                }
                else
                {
                    personWin.GetComponent<personCenterWin>().InitData();
                    personWin.SetActive(true);
                }
                // Likewise, the mineral panel is left active and covered by sibling order.
                if (groupWin != null) groupWin.SetActive(false);
                personWin.transform.SetAsLastSibling();
                this.transform.SetAsLastSibling();
                break;
        }
    }


    private void ChangeShowIcon(Transform tra)
    {
        // The switch keys on the Transform's name, so the tab children must be named mineral,
        // group and person. Each case shows yes for the chosen tab and no for the other two.
        switch (tra.name)
        {
            case "mineral":
                mineralIcon.Find("yes").gameObject.SetActive(true);
                mineralIcon.Find("no").gameObject.SetActive(false);
                groupIcon.Find("no").gameObject.SetActive(true);
                groupIcon.Find("yes").gameObject.SetActive(false);
                personIcon.Find("no").gameObject.SetActive(true);
                personIcon.Find("yes").gameObject.SetActive(false);
                break;
            case "group":
                groupIcon.Find("yes").gameObject.SetActive(true);
                groupIcon.Find("no").gameObject.SetActive(false);
                mineralIcon.Find("no").gameObject.SetActive(true);
                mineralIcon.Find("yes").gameObject.SetActive(false);
                personIcon.Find("no").gameObject.SetActive(true);
                personIcon.Find("yes").gameObject.SetActive(false);
                break;
            case "person":
                mineralIcon.Find("yes").gameObject.SetActive(false);
                mineralIcon.Find("no").gameObject.SetActive(true);
                groupIcon.Find("no").gameObject.SetActive(true);
                groupIcon.Find("yes").gameObject.SetActive(false);
                personIcon.Find("no").gameObject.SetActive(false);
                personIcon.Find("yes").gameObject.SetActive(true);
                break;
        }
    }



    // Update is called once per frame
    void Update()
    {

    }
}
