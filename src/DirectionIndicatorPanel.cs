/*
 * Points arrows at tracked targets that are off screen. Arrows and targets are kept in two
 * parallel lists, and index i pairs the two. Each physics step projects a target into screen
 * space. An off-screen target gets its arrow shown on an ellipse around the screen center, turned
 * along the world direction from the player to the target. An on-screen target has its arrow
 * hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class DirectionIndicatorPanel : MonoBehaviour
{
    /// <summary>
    /// Parallel to targets. AddIndicatorArrow appends to both lists together so that the indices
    /// stay aligned.
    /// </summary>
    public List<IndicatorArrow> indicatorArrows = new List<IndicatorArrow>();
    public List<Transform> targets = new List<Transform>();

    private Camera mainCamera;
    private Vector2 halfScreenSize;

    void Start()
    {
        mainCamera = StageManager.instance.mainCamera;
        // Uses integer division, so 1920x1080 gives (960, 540), and an odd width loses the half
        // pixel.
        halfScreenSize = new Vector2(Screen.width / 2, Screen.height / 2);
    }

    public GameObject AddIndicatorArrow(Transform target, GameObject indicatorArrowPrefab)
    {
        GameObject newArrowObject = GameObject.Instantiate(indicatorArrowPrefab, this.transform);        
        IndicatorArrow newIndicatorArrow = newArrowObject.GetComponent<IndicatorArrow>();

        indicatorArrows.Add(newIndicatorArrow);
        targets.Add(target);

        return newIndicatorArrow.gameObject;
    }

    public void RemoveIndicatorArrow(int targetID)
    {
    }

    void FixedUpdate()
    {
        for (int i = 0; i < targets.Count; i++)
        {
            // A null or inactive target is skipped, and its arrow keeps whatever active state and
            // position it last had.
            if (targets[i] == null || targets[i].gameObject.activeInHierarchy == false)
            {
                continue;
            }

            Vector3 targetPos = mainCamera.WorldToScreenPoint(targets[i].position);

            bool isOffScreen = true;

            // The bounds are strict, so a point exactly on a screen edge still counts as off
            // screen.
            if (targetPos.x > 0 && targetPos.x < Screen.width && targetPos.y > 0 && targetPos.y < Screen.height)
                isOffScreen = false;


            if (isOffScreen)
            {
                indicatorArrows[i].gameObject.SetActive(true);
                Vector3 croppedPosition;

                // The angle runs from the player, not from the screen center, to the target, in
                // world X and Y.
                float angle = Mathf.Atan2(targets[i].position.y - StageManager.instance.player.transform.position.y, targets[i].position.x - StageManager.instance.player.transform.position.x);

                // The ellipse has radii of 0.9 times the half-width and 0.7 times the half-height.
                // For example, on 1920x1080 an angle of 0 puts the arrow at (1824, 540).
                croppedPosition.x = Mathf.Cos(angle) * halfScreenSize.x * 0.9f + halfScreenSize.x;
                croppedPosition.y = Mathf.Sin(angle) * halfScreenSize.y * 0.7f + halfScreenSize.y;
                croppedPosition.z = 0;

                indicatorArrows[i].transform.position = croppedPosition;

                Vector3 rot = indicatorArrows[i].transform.rotation.eulerAngles;
                // Only the Z euler angle is replaced; for example, an angle of pi/2 radians
                // becomes 90 degrees.
                rot.z = angle * Mathf.Rad2Deg;
                indicatorArrows[i].DefineRotation(rot);
            }
            else
            {
                indicatorArrows[i].gameObject.SetActive(false);
            }
        }
    }
}
