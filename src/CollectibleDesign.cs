/*
 * A material asset whose DiscoverStatue marks the design with designToDiscoverID as discovered in
 * the save state.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewCollectableDesign", menuName = "Materials/NewCollectableDesignInfo")]
public class CollectibleDesign : MaterialInfo
{
    public int designToDiscoverID;

    public void DiscoverStatue()
    {
        SaveStateManager.instance.DiscoverStatue(designToDiscoverID);
    }
}
