/*
 * Wraps one int order code and packs two codes into one byte as the low and high nibble. For
 * example, low 2 and high 3 give 2 + 3*16 = 50, and ByteToRGBOrder(50, true) and
 * ByteToRGBOrder(50, false) split 50 back into 2 and 3.
 */
namespace privaLia.Converter
{
    using System;
    using System.Linq;
    using System.Text;

    public class RGBOrder
    {
        private int _order;

        public int order
        {
            get => _order;

            set => _order = value;
        }

        public RGBOrder()
        {
        }

        public RGBOrder(int newOrder)
        {
            this.order = newOrder;
        }

        public static string DoubleRGBOrderToHexString(RGBOrder low, RGBOrder high)
        {
            // Each order must be between 0 and 15 for the packed byte to split back the same. The
            // byte is passed to HexStringConverter with a length of 1.
            return HexStringConverter.IntToOrderChangedHexString((low.order) + (high.order) * 16, 1);
        }

        public static RGBOrder ByteToRGBOrder(byte byteVal, bool low)
        {
            if (low)
            {
                return new RGBOrder(byteVal % 16);
            }

            return new RGBOrder(byteVal / 16);
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder("RGBOrder[");
            builder.Append("order:");
            builder.Append(order);
            builder.Append("]");

            return builder.ToString();
        }
    }
}
