using UnityEngine;

/// <summary>
/// Guild training page. Its skill rows (UnionTrainItemController) push the selected skill's
/// next-level info here, shown in the upgrade box: name, next effect and cost, or the max-level
/// note instead of the button once the skill is at its cap.
/// </summary>
public class UnionTrainPageController : Page
{
    public UILabel NameLabel;
    public UILabel TipLabel;
    public UILabel CostLabel;
    public GameObject UpgradeButton;
    public GameObject MaxLevelTip;

    static UnionTrainPageController instance = null;

    public static UnionTrainPageController get_single()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(UnionTrainPageController)) as UnionTrainPageController;
            if (instance == null)
            {
                Debug.LogError("There needs to be one active UnionTrainPageController in your scene.");
            }
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void UpdateUpgradeInfo(bool _is_level_max, string _name, string _next_tip, int _next_cost)
    {
        if (NameLabel != null)
        {
            NameLabel.text = _name;
        }
        if (TipLabel != null)
        {
            TipLabel.text = _next_tip;
        }
        if (CostLabel != null)
        {
            CostLabel.text = _is_level_max ? string.Empty : _next_cost.ToString();
        }
        if (UpgradeButton != null)
        {
            UpgradeButton.SetActive(!_is_level_max);
        }
        if (MaxLevelTip != null)
        {
            MaxLevelTip.SetActive(_is_level_max);
        }
    }
}
