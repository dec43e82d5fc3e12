/*
 * An obstacle with no behaviour of its own beyond ObstacleBase's.
 */
using UnityEngine;

public class CommonObs : ObstacleBase 
{
}
