/*
 * A fixed-position projectile that gives its animator a random "color" value from 0 to 3 on wake,
 * since the integer Random.Range excludes its upper bound.
 */
using UnityEngine;

public class MusicMagic : FixedPositionProjectile
{
   void Awake()
   {
      InitializeProjectile();
      int randomIndex = Random.Range(0, 4);
      animator.SetFloat("color", randomIndex);
   }
}
