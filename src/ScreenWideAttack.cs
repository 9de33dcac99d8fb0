/*
 * An attack that, on each PerformAttack, disables one random entry of activatableAreas and
 * restarts its animation. AttackFinished later re-enables that entry and toggles the rotation
 * between 0 and angleOffset. Areas are drawn from possibleIndexes without repeats until all have
 * been used, then the pool is refilled. selectedIndex of -1 marks that the pool has never been
 * filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenWideAttack : MonoBehaviour
{
   public Animator animator;
   public List<GameObject> activatableAreas = new List<GameObject>();

   public Transform soundTransform;
   public float angleOffset;


   public SoundEffectsManager soundEffectsManager;

   private List<int> possibleIndexes = new List<int>();
   private int selectedIndex = -1;
   private int lastAreaSelected;
   private bool isRotatedAttack;
   private bool isLastAttack;

   public void PerformAttack(bool _isLastAttack)
   {
      // Only the first call fills the pool here; afterwards the refill at the end of this method
      // keeps it non-empty.
      if(selectedIndex == -1)
      {
         DefinePossibleIndexes();
      }

      isLastAttack = _isLastAttack;


      // selectedIndex is a position in the pool, not an area. With pool 0, 2, 3 and a roll of 1,
      // area 2 is chosen.
      selectedIndex = Random.Range(0, possibleIndexes.Count);

      lastAreaSelected = possibleIndexes[selectedIndex];

      activatableAreas[lastAreaSelected].SetActive(false);

      // The pool holds each area once, so stopping at the first match removes exactly the chosen
      // one.
      for (int i = possibleIndexes.Count - 1; i >= 0; i--)
      {
         if (possibleIndexes[i] == lastAreaSelected)
         {
            possibleIndexes.RemoveAt(i);
            break;
         }
      }

      // Playing from normalized time 0 restarts the animation even when it is already running.
      animator.Play("Animate", 0, 0);

      if(possibleIndexes.Count == 0)
      {
         DefinePossibleIndexes();
      }
   }

   private void DefinePossibleIndexes()
   {
      for (int i = 0; i < activatableAreas.Count; i++)
      {
         possibleIndexes.Add(i);
      }
   }

   public void AttackFinished()
   {
      if (isLastAttack)
      {
         // Destroy takes effect at the end of the frame, so the lines below still run and
         // re-enable the area on this call.
         Destroy(gameObject);
      }
      activatableAreas[lastAreaSelected].SetActive(true);

      if (isRotatedAttack)
      {
         isRotatedAttack = false;
         transform.eulerAngles = new Vector3(0, 0, 0);
      }

      else
      {
         isRotatedAttack = true;
         transform.eulerAngles = new Vector3(0, 0, angleOffset);
      }
   }

   public void PlayAttackSound(string eventhPath)
   {
      soundEffectsManager.PlaySoundAndAttachToObject(eventhPath, soundTransform);
   }
}
