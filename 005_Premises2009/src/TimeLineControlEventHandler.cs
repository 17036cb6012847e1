namespace Premises2009
{
}
