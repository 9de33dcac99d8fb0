/*
 * One weapon choice in the forging panel. Hovering shows or hides its selector highlight, and a
 * click sends weaponID to ForgingSpecialUI.DefineWeaponType, which casts it to
 * ForgeableWeaponType.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ForgingUIWeaponOption : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IPointerExitHandler
{
    public ForgingSpecialUI forgingUI;
    public int weaponID;
    public Image selector;
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        selector.gameObject.SetActive(true);
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        forgingUI.DefineWeaponType(weaponID);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        selector.gameObject.SetActive(false);
    }
}
