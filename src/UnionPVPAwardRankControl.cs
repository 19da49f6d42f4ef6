/*
 * Each time the panel is enabled, fills a grid with one UnionPVPRankAwardItem row per RankRewards
 * entry. Rows come from a pool, any surplus is hidden, and the grid is then repositioned.
 */
using UnityEngine;
using NetworkFrame;
using System.Collections.Generic;
using GameCore;
using UIManager;
using ResourceLoad;

public class UnionPVPAwardRankControl : MonoBehaviour {

    public GameObject Item;
    public Transform parent;

    List<GameObject> items;
    void Awake()
    {
        // Awake runs before the first OnEnable, so the pool already exists when OnEnable fills it.
        items = new List<GameObject>();
    }

	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnEnable()
    {
        int i = 0;
        foreach(var inner in NewStaticData.Instance.RankRewards)
        {
            if(i >= items.Count)
            {
                GameObject temp = ResourceHandler.Instance.Instantiate(Item, parent);
                items.Add(temp);
            }
            items[i].SetActive(true);
            items[i].GetComponent<UnionPVPRankAwardItem>().SetInfo(inner);
            ++i;
        }

        // Rows left over from a longer earlier list are hidden rather than destroyed, so later
        // fills can reuse them.
        for(int j = i; j<items.Count;++j)
        {
            items[j].SetActive(false);
        }
        parent.GetComponent<UIGrid>().Reposition();
    }

    void OnBack()
    {
        UIHandler.Instance.HideControl("UnionPVPAwardRankControl");
    }
}
