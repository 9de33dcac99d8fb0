using UnityEngine;

/// <summary>
/// Harvests fully grown crops that the radius touches. Crops with no weapon are just harvested, and
/// weapon crops only when there is room.
/// </summary>
public class HarvestingRadius : MonoBehaviour
{
    public FarmerCharacterAttack farmerCharacterAttack;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // if the radius is colliding with a planted seed
        if (collision.CompareTag("PlayerObject"))
        {
            // Assumes every PlayerObject collider has a Seed; anything else would throw here.
            Seed seed = collision.GetComponent<Seed>();

            // if the crop is fully grown
            if (seed.IsCropFullyGrown())
            {
                // if the planted crop does not have a cropWeapon script
                if (seed.cropWeapon == null)
                {
                    // destroy the crop
                    collision.GetComponent<Seed>().HarvestCrop();
                } 
                else // if the planted crop has a cropWeapon
                {                    
                    // Checked before HarvestCrop, so a crop is never consumed while the basket is
                    // full.
                    if (!farmerCharacterAttack.HasTheMaxAmountOfWeapons())
                    {
                        // get the seed cropWeapon - do this step BEFORE calling Destroy
                        CropWeapon cropWeapon = collision.GetComponent<Seed>().HarvestCrop();

                        if (cropWeapon != null)
                        {
                            farmerCharacterAttack.DefineHarvestedCrop(cropWeapon);

                            // destroy the seed
                            seed.DestroyCrop();
                        }
                    }
                }
            }
        }
    }
}
