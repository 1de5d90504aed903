using jalriNor.Utility;

namespace jalriNor.Excel
{
    public partial class SniperGenerator : Datas.Sqlites.Orm.Generator
    {
        public SniperGenerator()
        {
        }
    }
}
