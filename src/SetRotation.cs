/*
 * Each frame reads the gyroscope attitude, multiplies its Euler angles by speed, and writes the
 * resulting pure rotation matrix into the _Rotation property of the four materials on
 * Segmenting.I, which must exist before the first Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetRotation : MonoBehaviour {
    public int angle = 30;
    public int speed = 2;

    public float X;
    public float Y;
    public float Z;

    public List<Material> SequinsSides;
    public List<Material> SequinsSides1;
    public List<Material> SequinsSides2;
    public List<Material> SequinsSides3;

    public Material[] materials;
    public ReflectionProbe probe;

    private Vector3 gyroEuler;
    private Quaternion rot;
    private Matrix4x4 m;

    public static SetRotation I;
    
    void Awake (){
        I = this;
    }

    void Start () {
        Input.gyro.enabled = true;
    }

    void Update ()
    {
        gyroEuler = Input.gyro.attitude.eulerAngles;
        // Each Euler angle is scaled separately, so with speed 2 a 30 degree pitch becomes 60.
        rot = Quaternion.Euler(gyroEuler.x * speed, gyroEuler.y * speed, gyroEuler.z * speed);
        m.SetTRS (Vector3.zero, rot, new Vector3 (1, 1, 1));
        Segmenting.I.mat1.SetMatrix("_Rotation", m);
        Segmenting.I.mat3.SetMatrix("_Rotation", m);
        Segmenting.I.mat2.SetMatrix("_Rotation", m);
        Segmenting.I.mat4.SetMatrix("_Rotation", m);
    }
}
