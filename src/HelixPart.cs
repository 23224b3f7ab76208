/*
 * Controls one breakable helix segment: ThrowPart turns it into a free physics body with a random
 * push and spin, optionally swaps in a transparent copy of its color, and removes its attached
 * blot objects; SecondChanceWasActivated restores the Basic material and clears the death flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelixPart : MonoBehaviour
{

    public Rigidbody rb;
    public Vector3 vecForceMin;
    public Vector3 vecForceMax;
    public HelixBlock parentBlock;
    public bool isDeath;

    public MeshRenderer mr;
    public MeshCollider mc;
	public List<GameObject> blots = new List<GameObject>();

    [Header("Effect")]
    public float destroyAlpha;

    public void AddBlot(GameObject newBlot)
    {
        blots.Add(newBlot);
    }

    public void DestroyAllBlots()
    {
        // Destroy takes effect at the end of the frame, and the list is cleared so later AddBlot
        // calls start from empty.
        foreach (var blot in blots)
            Destroy(blot);

        blots.Clear();
    }

    public void ChangeColor(Color _clr)
    {
        mr.material.color = _clr;
    }

    public void ThrowPart(bool _isImmortalDestroy)
    {
        rb.isKinematic = false;
        mc.enabled = false;
        // Each force axis is drawn independently between vecForceMin and vecForceMax and applied
        // in the part's local space.
        rb.AddRelativeForce(new Vector3(Random.Range(vecForceMin.x, vecForceMax.x), Random.Range(vecForceMin.y, vecForceMax.y), Random.Range(vecForceMin.z, vecForceMax.z)));
        rb.AddRelativeTorque(Random.onUnitSphere * 10);

        if (_isImmortalDestroy)
        {
            Color _color = mr.material.color;
            _color.a = destroyAlpha;
            mr.material = ColorsSettings.Instance.basicTransparentMaterial;
            mr.material.color = _color;
        }

        DestroyAllBlots();
    }

    public void SecondChanceWasActivated()    {
        mr.material = BlockGenerator.Instance.typePart_Properties[(int)TypePart.Basic].material;
        GetComponent<HelixPart>().isDeath = false;
    }
}
