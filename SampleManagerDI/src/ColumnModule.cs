using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// A column module the sample manager can select: its type, display name and the key of the
    /// instrument's configuration (e.g. ColumnHeaterActive_3).
    /// </summary>
    public class ColumnModule
    {
        public ServerLibEnum.ColumnModuleType Key { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
