/*
 * Asks the UpgradeManager on GameManager to refresh the upgrade buttons whenever this object is
 * enabled.
 */
using UnityEngine;

public class UpgradeLauncherOnEnable : MonoBehaviour {
    void OnEnable()
    {
        GameManager.instance.GetComponent<UpgradeManager>().CheckUpgradesButtons();
    }
}
