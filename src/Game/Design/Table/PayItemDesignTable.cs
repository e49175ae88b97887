/*
 * Binds pay item design rows to the pay_item sheet, adding no lookups.
 */
using Game.Design.Row;

namespace Game.Design.Table
{
    public class PayItemDesignTable : DesignTable<PayItemDesignData>
    {
        private PayItemDesignTable()
        {
            this.fileName = "pay_item";
        }
    }
}
