namespace Pelsara.Splines {

    //For each spline, you can set how the handles of a point function.
    public enum HandleType {

        //Both handles can be freely moved. They will not act together.
        Free,

        //Handles will be linear
        Linear,

        //Both handles will act together, they will be mirrored if one is moved and scaled accordingly.
        Mirrored

    } //End of the HandleType

}
