/*
 * Builds one helix ring block. The full circle is cut into units of anglePerUnit degrees and
 * filled by a sequence of parts, whose types are drawn with weighted chances and whose lengths
 * come from per-type ranges. Each non-empty part becomes a mesh through MeshGenerator, is parented
 * to a new block instance and is registered in its HelixBlock. The first block gets a fixed yaw
 * and the rest a random one. typePart_Properties and chanceValues are indexed in the order of
 * typeParts.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Part
{
    public int angleUnit;
    public int angleOffsetUnit;
    public int typePartIndex;
    public TypePart typePart;
}
[System.Serializable]
public class TypePart_Properties
{
    public TypePart typePart;
    public int minAngleUnit;
    public int maxAngleUnit;
    public Material material;
}

[System.Serializable]
public class ChanceValuesForRandomize
{
    public float minValue;
    public float maxValue;
}


public class BlockGenerator : MonoBehaviour
{
    public static BlockGenerator Instance;

    [Header("Part Settings")]
    public TypePart_Properties[] typePart_Properties;


    [Header("Block Prefab")]
    public GameObject blockPrefab;

    /// <summary>
    /// Units still to fill in the block being built; GenerateBlock resets it.
    /// </summary>
    public int restUnitFill;
    public int anglePerUnit; //minimal "LEGO" unit on helix;

    int tempInt;
    float tempFloat;
    List<Part> partsList = new List<Part>();
    public ChanceValuesForRandomize[] chanceValues;

    TypePart[] typeParts = new TypePart[]
    {
        TypePart.Empty,
        TypePart.Basic,
        TypePart.Death
    };

    void Awake()
    {
        Instance = this;
    }
	// Use this for initialization
	void Start () 
    {
        
	}
	
    public GameObject GenerateBlock(float[] chance,PositionInfo posInfo)
    {
        partsList = new List<Part>();

        // Integer division, so anglePerUnit 10 gives 36 units; a divisor that does not divide 360
        // leaves the remainder uncovered.
        restUnitFill = 360/anglePerUnit;

        //ground part
        if (posInfo == PositionInfo.Last) { AddPart((int)TypePart.Basic,posInfo); }
        else { AddPart((int)TypePart.Empty,posInfo); }
       
        //other parts

        while(restUnitFill>0)
        {
            // Each new type is weighted against the previous part's type, and the loop ends once
            // the parts cover every unit.
            tempInt = GetRandomIndex(chance, partsList[partsList.Count - 1].typePartIndex);
            AddPart(tempInt,posInfo);
        }

        GameObject block = Instantiate(blockPrefab);
        HelixBlock helixBlock = block.GetComponent<HelixBlock>();



        for (int i = 0; i < partsList.Count; i++)
        {
            
            // Empty parts are gaps and get no mesh.
            if (typePart_Properties[partsList[i].typePartIndex].typePart == TypePart.Empty) { continue; }


            GameObject part = MeshGenerator.Instance.GenerateMesh(partsList[i]);
            part.transform.SetParent(block.transform);
            part.transform.localPosition = Vector3.zero;
            part.GetComponent<HelixPart>().parentBlock = helixBlock;


            helixBlock.partsInBlock.Add(part.GetComponent<HelixPart>());
        }
        if (posInfo != PositionInfo.First)
        {
            block.transform.Rotate(Vector3.up,Random.Range(0f,360f));
        }
        else
        {
            // The first block always starts at the same yaw.
            block.transform.Rotate(Vector3.up, 150f);
        }

        helixBlock.isLast = posInfo == PositionInfo.Last;

        return block;
    }
    /// <summary>
    /// angleOffsetUnit records the units left before this part, and the length is clamped to them,
    /// so the parts add up to exactly the full circle. Example: with 36 units, a 5-unit part gets
    /// offset 36 and leaves 31 for the next. The int Random.Range excludes maxAngleUnit, and a roll
    /// of zero adds a zero-length part.
    /// </summary>
    void AddPart(int _typePartIndex,PositionInfo posInfo)
    {
        Part part = new Part();

        part.typePartIndex = _typePartIndex;
        part.typePart = typeParts[part.typePartIndex];

        part.angleOffsetUnit = restUnitFill;

        part.angleUnit = Random.Range(typePart_Properties[part.typePartIndex].minAngleUnit, typePart_Properties [part.typePartIndex].maxAngleUnit);

        part.angleUnit = Mathf.Min(part.angleUnit,restUnitFill);


        restUnitFill -= part.angleUnit;


        partsList.Add(part);
    }





    //returns random index by % chance List
    int GetRandomIndex(float[]chance,int prevValue)
    {
        // Lays the chances end to end as bands and shrinks the previous type's band to 30% so
        // repeats are rarer. Example: chances {0.2, 0.5, 0.3} after type 1 give the bands [0,0.2),
        // [0.2,0.35) and [0.35,0.65).
        for(int i = 0; i < chanceValues.Length;i++)
        {
            chanceValues[i].minValue = i == 0? 0f:chanceValues[i-1].maxValue;

            if (i != prevValue)
            {
                chanceValues[i].maxValue = chanceValues[i].minValue + chance[i];
            }
            else
            {
                chanceValues[i].maxValue = chanceValues[i].minValue + chance[i]*0.3f; 
            }
        }


        // The float roll can equal the top value, which no half-open band contains; that case
        // falls through to the unweighted pick below.
        tempFloat = Random.Range (0f, chanceValues[chance.Length - 1].maxValue);

        for(int i = 0; i < chance.Length;i++)
        {
            if (tempFloat >= chanceValues[i].minValue && tempFloat < chanceValues[i].maxValue)
            {
                return i;
            }

        }

        return Random.Range(0,chance.Length);
    }
}
