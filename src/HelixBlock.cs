/*
 * Groups the parts of one ring so they can be recolored, thrown and revived together, and reports
 * throws to HelixGame.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelixBlock : MonoBehaviour 
{
    [HideInInspector]
    public bool isThrow;
    public float timeDestroy;

    public ParticleSystem throwEffect;

    public bool isLast;
    public List<HelixPart> partsInBlock = new List<HelixPart>();

    public void ChangeColor(Color _clr)
    {
        for(int i = 0; i < partsInBlock.Count;i++)
        {
            partsInBlock[i].ChangeColor(_clr);
        }

        ParticleSystem.MainModule _main = throwEffect.main;
        _main.startColor = _clr;
    }

    /// <summary>
    /// Runs once per block, since isThrow stops repeats. The block moves under the game's rotate
    /// object, every part is thrown and the object is destroyed after timeDestroy seconds. The game
    /// is told whether the throw came from an immortal hit, which also shows the effect.
    /// </summary>
    public void ThrowBlock(bool _isImmortalDestroy)
    {
        if (isThrow)
        {
            return;
        }

        isThrow = true;
        transform.SetParent(HelixGame.Instance.rotateObject);

        for (int i = 0; i < partsInBlock.Count; i++)
        {
            partsInBlock[i].ThrowPart(_isImmortalDestroy);
        }

        Destroy(gameObject, timeDestroy);

        if (_isImmortalDestroy)
        {
            throwEffect.gameObject.SetActive(true);
        }

        HelixGame.Instance.BlockWasThrow(_isImmortalDestroy);
    }

    public void SecondChanceWasActivated()
    {
        for(int i = 0; i < partsInBlock.Count;i++)
        {
            partsInBlock[i].SecondChanceWasActivated();
        }
    }
}
