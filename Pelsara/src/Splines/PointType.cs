namespace Pelsara.Splines {

    //Used to identify the type of a point at a raycast
    public enum PointType {

        //The raycast has hit the handle of a point
        Handle,

        //The raycast has hit a point
        Point,

        //A bezier point the curve passes through
        Anchor,

        //A bezier point that only bends the curve
        Control,

        //A biarc point that only steers a tangent
        Invisible

    } //End of the PointType

}
