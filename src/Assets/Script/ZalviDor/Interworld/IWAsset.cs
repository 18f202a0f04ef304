/*
 * Base for objects placed in a cell: GetCell passes it the level's custom values and sets its
 * visibility from DrawDistance.
 */
using UnityEngine;

public class IWAsset : MonoBehaviour
{
    public IWHelper.Distance DrawDistance = IWHelper.Distance.Near;

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    public virtual object SerializeCustom()
    {
        return null;
    }

    public virtual void DeSerializeCustom(object custom)
    {
    }
}
