/*
 * A serializable settings record holding parallel string arrays and five float values.
 */
using System;
using UnityEngine;

[Serializable]
public class YSSaveCom
{
    public string[] henComKey, henComVal, henDateVal;
    public float fauto,fbgm,fkouka,fkoe,ftype;
}
