using System.Collections.Generic;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    public class SniperGenerator : Generator
    {
        public override List<GenerateInfo> GetGenerateInfos()
        {
            return null;
        }

        public virtual int GetVersion()
        {
            return 7;
        }
    }

}
