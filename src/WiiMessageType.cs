/// <summary>
/// Thirty-six message identifiers: two titles, then numbered DISC, CONT, NAND, USBK, WBCM and CARD
/// groups, valued by declaration order from zero.
/// </summary>
public enum WiiMessageType
{
	kGameTitle,
	kDVDTitle,
	kDISC_01,
	kDISC_02,
	kDISC_03,
	kDISC_04,
	kDISC_05,
	kDISC_06,
	kDISC_07,
	kDISC_08,
	kCONT_01,
	kCONT_02,
	kCONT_03,
	kCONT_04,
	kCONT_05,
	kCONT_06,
	kCONT_07,
	kCONT_08,
	kCONT_09,
	kCONT_10,
	kCONT_11,
	kNAND_01,
	kNAND_02,
	kNAND_03,
	kNAND_04,
	kNAND_05,
	kNAND_06,
	kNAND_07,
	kNAND_08,
	kNAND_09,
	kNAND_10,
	kNAND_11,
	kNAND_12,
	kUSBK_01,
	kWBCM_01,
	kCARD_01
}
