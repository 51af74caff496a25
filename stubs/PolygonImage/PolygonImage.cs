// Stand-in for the community UGUI radar widget PolygonImage: a graphic drawing a polygon with one corner per
// weight, each at that fraction of the radius. Headless it holds the weights; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

[Serializable]
public class PolygonImageEdge
{
    /// <summary>
    /// One weight per corner, going round the polygon, 0..1 of the radius.
    /// </summary>
    public List<float> Weights = new List<float>();
}

public class PolygonImage : MaskableGraphic
{
    public PolygonImageEdge edgeWeights = new PolygonImageEdge();
}
