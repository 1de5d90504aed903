/*
 * Abstract generator contract: supply a list of GenerateInfo entries, then apply them through an
 * IOrm.
 */
using System.Collections.Generic;

namespace jalriNor.Datas.Sqlites.Orm
{
    public abstract class GenerateInfo
    {
    }

    public abstract class Generator
    {
        public abstract List<GenerateInfo> GetGenerateInfos();

        public abstract void Generate(IOrm sqliteHelper, List<GenerateInfo> generateInfos);
    }
}
