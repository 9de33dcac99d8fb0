/*
 * Stretches and rotates a sprite every frame so it spans from originPoint to endPoint. By chance,
 * it can also scatter gold coins around endPoint.
 */
using UnityEngine;

public class MaligmicLaserAttack : MonoBehaviour
{
   public SpriteRenderer spriteRenderer;

   public Vector3 originPoint;
   public Vector3 endPoint;

   public GameObject goldCollectable;
   public int goldValue;
   public int amountOfCoins;
   public float chanceToSpawnCoins;

   public SoundEffectsManager soundEffectsManager;

   public void DefineOriginPoint(Vector3 _originPoint)
   {
       originPoint = _originPoint;
   }

   public void DefineEndPoint(Vector3 _connectingPoint)
   {
       endPoint = _connectingPoint;
   }

   void Update()
   {
      AdjustThread();
   }

   public void AdjustThread()
   {
      // The width is the point distance and the height is kept. From (0,0) to (3,4) the width is 5
      // and the angle below is atan2(4,3) in degrees, about 53.13.
      spriteRenderer.size = new Vector2(Vector3.Distance(originPoint, endPoint), spriteRenderer.size.y);

      Vector3 difference = endPoint - originPoint;
      transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(difference.y, difference.x) * 180 / Mathf.PI);
   }

   private void DropCoins()
   {
      float chance = Random.Range(0f, 1f);
      // chanceToSpawnCoins acts as a probability: 0.25 spawns coins on about a quarter of calls,
      // and 0 or less never does.
      if (chance < chanceToSpawnCoins)
      {
         soundEffectsManager.PlaySound("event:/SFX/Enemies/Mimic/Mimic_Coin_Shot");

         for (int i = 0; i < amountOfCoins; i++)
         {
            GameObject goldObject = Instantiate(goldCollectable, endPoint, Quaternion.identity);
            goldObject.transform.parent = StageManager.instance.collectiblesHolder.transform;
            float offsetHeight = Random.Range(-1f, 1f);
            float offSetWidth = Random.Range(-1f, 1f);
            // Each coin lands at a random point within one unit on each axis of endPoint; z is
            // dropped when the sum becomes a Vector2.
            Vector3 offset = new Vector3(offSetWidth, offsetHeight, 0);
            Vector2 targetPosition = endPoint + offset;


            GoldCollectable projectile = goldObject.GetComponent<GoldCollectable>();
            projectile.goldAmount = goldValue;

            projectile.LaunchProjectile(targetPosition);
         }
      }
   }
}
