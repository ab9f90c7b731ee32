/*
 * Stands in for Franson.BlueTools.Address, a Bluetooth device address; ToString gives it as text.
 */
namespace Franson.BlueTools
{
    public class Address
    {
        private readonly string text;

        public Address(string text)
        {
            this.text = text;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
