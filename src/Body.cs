/*
 * One snake segment. Touching any car other than its owner costs that car one HP, and its colours
 * come from the skin tables by id.
 */
using UnityEngine;

internal class Body : AEntity
{
    CarModel carModel;
    internal int id;
    internal CarModel CarModel
    {
        get
        {

            if (!carModel)
            {
                carModel = GetComponent<CarModel>();
            }
            return carModel;
        }
    }
    internal override void Init()
    {
    }
    private void OnTriggerEnter(Collider other)
    {
        // The owner's own segments are skipped, so a head never damages itself through its chain.
        if (other.GetComponent<AGameRole>() && !other.GetComponent<AGameRole>().ContainBody(this))
        {
            other.GetComponent<AGameRole>().HP--;
        }
    }

    internal void SetColor(int bodyColorID, int roofColorID)
    {
        CarModel.SetBodyColor(bodyColorID, SkinManager.Instance.GetBodyColorId(id, bodyColorID));
        CarModel.SetRoofColor(SkinManager.Instance.GetRoofColorId(id, roofColorID), Color.clear);
        CarModel.SetTexture(SkinManager.Instance.GetNormalCarTextureForId(id));
    }
}
