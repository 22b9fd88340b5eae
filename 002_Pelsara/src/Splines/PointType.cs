namespace Pelsara.Splines {

    //Used to identify the type of a point at a raycast
    public enum PointType {

        //The raycast has hit the handle of a point
        Handle,

        //The raycast has hit a point
        Point

    } //End of the PointType

}
