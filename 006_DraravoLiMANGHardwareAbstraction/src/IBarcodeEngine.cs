/*
 * Defines a barcode engine contract: lifecycle, enabling, scan control, and events for barcode
 * arrival and hardware button presses.
 */
using System;

namespace Draravo.LiMA_NG.HardwareAbstraction
{
	public interface IBarcodeEngine
	{
		event EventHandler<LNGBarcodeAvailableEventArgs> OnBarcode;
		event EventHandler OnDeviceHardwareButton;
		bool IsScanning { get; }
		bool HasUI { get; }
		void Initialize();
		void ShutDown();
		void Configure();
		void Enable();
		void Disable();
		void Scan();
		void Continue();
	}
}
