/*
 * Runs a tabbed menu in which each Tab shows or hides its feedback object and panel together and
 * records its selected state. On start and on each click every tab is deselected first, then the
 * chosen one is selected. At start that is tab 0.
 */
using UnityEngine;

[System.Serializable]
public class Tab
{
    public string name;
    public GameObject Button;
    public GameObject activalbleFeedBack;
    public GameObject Panel;
    public  bool isSelected;

    public void Action(bool select)
    {
        activalbleFeedBack.SetActive(select);
        Panel.SetActive(select);
        isSelected = select;
    }
}

public class MenuG : MonoBehaviour {
    public Tab[] tabs;

	// Use this for initialization
	void Start ()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].Action(false);
        }
        tabs[0].Action(true);
	}
	
	// Update is called once per frame
	void Update ()
    {
    }

    public void onClick(int index)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].Action(false);
        }
        tabs[index].Action(true);
    }
}
