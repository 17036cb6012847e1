namespace Premises2009
{
    public delegate void TimeLineControlEventHandler(object sender, TimeLineControlEventArgs e);
}
