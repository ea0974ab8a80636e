/// <summary>
/// Pairs a vision-or-obstacle type tag with two RayData values.
/// </summary>
public enum EdgeDataType{
    edgeFromVision,
    edgeFromObstacle
};

public class EdgeData{
    public  EdgeDataType mType;
    public  RayData m_firstRay;
    public  RayData m_secondRay;
    
};
