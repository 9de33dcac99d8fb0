/*
 * Throws the dual axes as a pair. DefineParameters stores the damage setup and spawns two
 * DualAxesThrowProjectile children, both starting at the angle toward the pointer or gamepad
 * crosshair. The first axe spins a full turn counterclockwise and the second a full turn
 * clockwise.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class DualAxesWeaponThrowSpawner : MonoBehaviour
{
    public SoundEffectsManager soundEffectsManager;
    public GameObject damageEffect;
    public GameObject projectilePrefab;
    public Transform rotationCenterHolder;
    public Transform projectileRotationCenter;
    private int skillDamage;
    private float critChance, rotationDuration;

    public void DefineParameters(DualAxe _dualAxes, int _skillDamage, float _critChance, float _rotationDuration, bool _shouldBreak)
    {
        skillDamage = _skillDamage;
        critChance = _critChance;
        rotationDuration = _rotationDuration;

        SpawnAxe(_dualAxes, _shouldBreak, false);
        SpawnAxe(_dualAxes, _shouldBreak, true);
    }

    private void SpawnAxe(DualAxe _dualAxes, bool _shouldBreak, bool isSecondAxe)
    {
        Vector3 _pointerPos;

        if (StageManager.instance.IsCharacterBeingControlledByGamedpad())
        {
            _pointerPos = StageManager.instance.GetCrosshairPosition();
        }
        else
        {
            _pointerPos = StageManager.instance.mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
        }

        // The aim is measured from the spawner's own position.
        Vector3 direction = (_pointerPos - transform.position).normalized;

        // The angle is stored on the holder and read back below as the start rotation. Unity
        // returns it in the 0 to 360 range, so a pointer straight below gives -90 here and 270
        // when read back.
        rotationCenterHolder.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);

        DualAxesThrowProjectile axes = Instantiate(projectilePrefab, projectileRotationCenter.position, Quaternion.identity).GetComponent<DualAxesThrowProjectile>();
        // Parenting to the spawner lets either projectile destroy the whole pair through
        // transform.parent.
        axes.transform.parent = transform;
        
        float rotationZ = rotationCenterHolder.eulerAngles.z;
        if (isSecondAxe == false)
        {
            // For an aim of 30, the first axe turns from 30 to 390 and the second from 30 to -330.
            axes.DefineParameters(skillDamage, _dualAxes, critChance, _shouldBreak, isSecondAxe, rotationDuration, rotationZ, rotationZ + 360);
        }
        else
        {
            axes.DefineParameters(skillDamage, _dualAxes, critChance, _shouldBreak, isSecondAxe, rotationDuration, rotationZ, rotationZ - 360);
        }
    }
}
