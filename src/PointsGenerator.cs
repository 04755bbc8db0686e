/*
 * Fills the space around the focused main sphere with copies of the Point prefab, each parented to
 * this object and tinted with the shared particle colour. Each point is placed at a random spot in
 * a cube and turned to face MainRandomController.Initiates. It is then stepped along its facing by
 * DeltaForMoving until its distance from that sphere falls in the wanted band. Start uses the
 * shell-based generator; the list-driven generator reads the PointPositions entries instead.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class PointsGenerator : MonoBehaviour
{
    [Serializable]
    public class PointPosition
    {
        public float DistanceMin = 11;
        public float DistanceMax = 11;
        public int Count = 2;
    }

    public GameObject Point;
    public float DeltaForMoving = 0.1f;
    public int Count = 200;
    public float MaxDistance = 100;
    public float MinDistance = 10;

    public List<PointPosition> PointPositions = new List<PointPosition>();


    public void GenerateFromPointPositionList()
    {
        foreach (var pointPosition in PointPositions)
        {
            var dLow = pointPosition.DistanceMin;
            var dHight = pointPosition.DistanceMax;

            // Clamping example: a band of 5..150 with limits 10..100 becomes 10..100.
            if (dHight > MaxDistance) dHight = MaxDistance;
            if (dLow < MinDistance) dLow = MinDistance;


            for (int j = 0; j < pointPosition.Count; j++)
            {
                var p = (GameObject) Object.Instantiate(Point, Vector3.zero, Quaternion.identity);


                p.GetComponent<Renderer>().material.color = CustomColorController.Initiates.ParticleColor;


                p.transform.parent = transform;
                // The random cube has half-size dHight, so its corners can lie about 1.73 times
                // dHight away, which the correction loops below pull back into range.
                p.transform.position = new Vector3(Random.Range(-dHight, dHight), Random.Range(-dHight, dHight),
                    Random.Range(-dHight, dHight));
                p.transform.LookAt(MainRandomController.Initiates.gameObject.transform);

                var distance = Vector3.Distance(p.transform.TransformPoint(Vector3.zero),
                    MainRandomController.Initiates.gameObject.transform.TransformPoint(Vector3.zero));

                if (distance > dHight)
                {
                    while (distance > dHight)
                    {
                        // Forward faces the sphere, so stepping forward shrinks the distance; the
                        // loop below steps backward to grow it past dLow.
                        p.transform.position += p.transform.forward*DeltaForMoving;
                        distance = Vector3.Distance(p.transform.TransformPoint(Vector3.zero),
                            MainRandomController.Initiates.gameObject.transform.TransformPoint(Vector3.zero));
                    }
                }
                else if (distance < dLow)
                {
                    while (distance < dLow)
                    {
                        p.transform.position -= p.transform.forward*DeltaForMoving;
                        distance = Vector3.Distance(p.transform.TransformPoint(Vector3.zero),
                            MainRandomController.Initiates.gameObject.transform.TransformPoint(Vector3.zero));
                    }
                }
            }
        }
    }

    public void GenerateRandomOnDistance()
    {
        // Shells are spaced MaxDistance/100 apart starting at MinDistance; with 100 and 10 they
        // run at 10, 11, and so on up to 109.
        var h = MaxDistance/100;
        var currentD = MinDistance;
        var generated = 0;

        for (int i = 0; i < 100; i++)
        {
            // Integer Random.Range excludes its upper bound: with Count 200 and nothing generated
            // it picks 1..49, and the bound shrinks as generated grows.
            var c = Random.Range(1, Count/4 - generated);
            for (int j = 0; j < c; j++)
            {
                generated++;
                // Each point aims at the shell distance plus a jitter of up to 0.8 times
                // MinDistance either way, for example plus or minus 8 when MinDistance is 10.
                var o = GeneratePointOnDistance(currentD + Random.Range(-MinDistance*0.8f, MinDistance*0.8f));
                o.name = "point " + generated;
            }

            currentD += h;
        }
    }


    // Use this for initialization
    private void Start()
    {
        GenerateRandomOnDistance();
    }

    public GameObject GeneratePointOnDistance(float distance)
    {
        var p = (GameObject) Object.Instantiate(Point, Vector3.zero, Quaternion.identity);
        p.GetComponent<Renderer>().material.color = CustomColorController.Initiates.ParticleColor;
        // Rebuilds the colour with alpha 255; Color channels are floats where 1 is full, so the
        // point is fully opaque.
        p.GetComponent<Renderer>().material.color = new Color(p.GetComponent<Renderer>().material.color.r,
            p.GetComponent<Renderer>().material.color.g, p.GetComponent<Renderer>().material.color.b, 255);
        p.transform.parent = transform;
        // The start position is random within a cube of half-size MaxDistance around the world
        // origin.
        p.transform.position = new Vector3(Random.Range(-MaxDistance, MaxDistance), Random.Range(-MaxDistance, MaxDistance),
            Random.Range(-MaxDistance, MaxDistance));
        p.transform.LookAt(MainRandomController.Initiates.gameObject.transform);

        var d = Vector3.Distance(p.transform.TransformPoint(Vector3.zero),
            MainRandomController.Initiates.gameObject.transform.TransformPoint(Vector3.zero));
        // Walks toward the sphere until the distance is no more than one step above the target.
        if (d > distance)
        {
            while (d > distance + DeltaForMoving)
            {
                p.transform.position = p.transform.position + (p.transform.forward*DeltaForMoving);
                d = Vector3.Distance(p.transform.TransformPoint(Vector3.zero),
                    MainRandomController.Initiates.gameObject.transform.TransformPoint(Vector3.zero));
            }
        }

        // Backs away until the distance reaches target plus one step; this also covers points that
        // started too close. With a target of 20 and a step of 0.1, the result lands at about 20.1
        // to 20.2.
        if (d < distance + DeltaForMoving)
        {
            while (d < distance + DeltaForMoving)
            {
                p.transform.position = p.transform.position - (p.transform.forward*DeltaForMoving);
                d = Vector3.Distance(p.transform.TransformPoint(Vector3.zero),
                    MainRandomController.Initiates.gameObject.transform.TransformPoint(Vector3.zero));
            }
        }

        return p;
    }
}
