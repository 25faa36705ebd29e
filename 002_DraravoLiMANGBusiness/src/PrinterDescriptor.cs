/*
 * Describes a printer by type, transport and Bluetooth address, reports whether it is fully
 * configured, and compares descriptors by all three values.
 */
using System;
using System.Text.RegularExpressions;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.HardwareAbstraction.Printing;
using Draravo.LiMA_NG.Model;
using Newtonsoft.Json;

namespace Draravo.LiMA_NG.Business
{
    public class PrinterDescriptor
    {
        public PrinterDescriptor(PrinterFactory.PrinterType type, PrinterFactory.TransportType transport, string btaddress)
        {
            BTAddress = btaddress;
            Transport = transport;
            Type = type;
        }

        public string BTAddress { get; set; }
        public PrinterFactory.PrinterType Type { get; set; }
        public PrinterFactory.TransportType Transport { get; set; }

        public bool IsPrinterConfigured
        {
            get
            {
                // Configured only when a transport is set, the printer is not virtual and the
                // address has MAC form.
                return ((Transport != PrinterFactory.TransportType.Null) && (Type != PrinterFactory.PrinterType.Virtual) && ValidateBTAddress(BTAddress));
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is PrinterDescriptor)
            {
                PrinterDescriptor compare = obj as PrinterDescriptor;
                // The address comparison is ordinal and case-sensitive, so "AA:BB:CC:DD:EE:FF" and
                // "aa:bb:cc:dd:ee:ff" are not equal.
                if (this.BTAddress.Equals(compare.BTAddress))
                {
                    if (this.Type.Equals(compare.Type))
                    {
                        if (this.Transport.Equals(compare.Transport))
                            return true;
                    }
                }
                return false;
            }
            else
                return false;
        }

        public override int GetHashCode()
        {
            // Hashes the same three values that Equals compares, so equal descriptors get equal
            // hash codes.
            return (Type.ToString() + Transport.ToString() + BTAddress).GetHashCode();
        }

        private bool ValidateBTAddress(string bTAddress)
        {
            // Accepts six hex pairs with an optional ':' or '-' after each of the first five, e.g.
            // "00:1A:2B:3C:4D:5E", "001A2B3C4D5E" or mixed separators.
            System.Text.RegularExpressions.Regex standard = new System.Text.RegularExpressions.Regex(@"^([0-9A-Fa-f]{2}[:-]?){5}([0-9A-Fa-f]{2})$");
            bool regexResult = standard.IsMatch(bTAddress);
            return regexResult;
        }
    }
}
