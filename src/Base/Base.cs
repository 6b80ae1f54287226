namespace Brimeto.Ems.Base
{
}
