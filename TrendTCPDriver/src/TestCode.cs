/*
 * Runs device-parsing routines against fixed sample data and prints what they extract to the
 * console. main turns a hex bitmap into a set of addresses through isAddressInMap. getDeviceType
 * reads the static versionR tag by character position through the subtype, dependant-info and
 * firmware major/minor getters, and getSoftwareIssueNumber and getFirmwareVersionForSpecQuery
 * combine major and minor. parseData and parseDrivers share the same byte-skipping loop that turns
 * a hex frame into text, then split that text into tag=value pairs that fill TrendObject
 * instances. hexToAscii builds versionR during static initialisation, before any getter reads it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using utils;

public class TestCode {
  /**
   * Version tag
   */
  internal static string versionR = hexToAscii("3a7b7b5b1b333133");



  public static void main(string[] args) {


    // Two hex digits encode one byte, and each byte holds eight addresses, so these 32 characters
    // cover addresses 0 to 127.
    string wcomms = "12000000000004E0FFFFFF0600000040";
    HashSet<short> systemAddressSet = new HashSet<short>();

    // Address 1 is tested on its own, and the loop starts at 4 and stops before 126, so addresses
    // 0, 2, 3, 126 and 127 are never added.
    if (isAddressInMap(1, wcomms)) {
      systemAddressSet.Add((short) 1);
    }
    for (int map = 4; map < 126; map++) {

      if (isAddressInMap(map, wcomms)) {
        systemAddressSet.Add((short) map);
      }
    }
    Console.WriteLine("[" + string.Join(", ", systemAddressSet) + "]");
  }

  private static bool isAddressInMap(int address, string map) {

    // address / 8 selects the byte, and * 2 turns it into a character offset. For address 10: byte
    // 1, offset 2, mask 1 << 2 = 4, so characters 2–3 are parsed as hex and ANDed with 4.
    int topByteAddress = address / 8 * 2;

    int none = 1 << (address % 8);

    // Substring throws if the offset plus 2 runs past the map, and Convert.ToInt32 throws on
    // characters that are not hex digits.
    return (Convert.ToInt32(map.Substring(topByteAddress, 2), 16) & none) != 0;
  }

  /// <summary>
  /// Prints the type character, subtype, dependant info, issue number and spec value taken from
  /// versionR, and returns null on every path.
  /// </summary>
  public static java.lang.Character getDeviceType() {
    // The null and empty check keeps versionR[0] from throwing.
    if (versionR != null && versionR.Length != 0) {
      java.lang.Character type = new java.lang.Character(versionR[0]);
      Console.WriteLine("Device type char " + type);

      java.lang.Character subType = getDeviceSubType(versionR);
      Console.WriteLine("Device Subtype " + java.lang.String.valueOf((object) subType));
      java.lang.Character info = getDeviceDependantInformation(versionR);
      Console.WriteLine("Device Dependant Info " + java.lang.String.valueOf((object) info));
      Console.WriteLine("Software issue numb  " + java.lang.Double.toString(getSoftwareIssueNumber(versionR)));


      Console.WriteLine("Firmware Spec " + getFirmwareVersionForSpecQuery(versionR));
    }
    return null;
  }


  /**
   * Called to obtain the device subtype
   */
  public static java.lang.Character getDeviceSubType(string wcomms) {
    // Requiring Length > 2 guarantees index 2 exists; a non-digit there yields null rather than a
    // character.
    if (wcomms != null && wcomms.Length > 2) {
      int cSubType = wcomms[2];

      if (char.IsDigit((char) cSubType)) {
        return java.lang.Character.valueOf((char) cSubType);
      }
    }
    return null;
  }

  /**
   * Called to obtain the device dependant information
   */
  public static java.lang.Character getDeviceDependantInformation(string wcomms) {
    // Requiring Length > 8 guarantees index 8 exists before it is read.
    if (wcomms != null && wcomms.Length > 8) {
      int cInformation = wcomms[8];

      if (isDeviceDependantInfoCharacterDefined((char) cInformation)) {
        return java.lang.Character.valueOf((char) cInformation);
      }
    }
    return null;
  }

  private static bool isDeviceDependantInfoCharacterDefined(char c) {
    // NUL, the digit '0' and space (32) all count as "no information".
    return c != 0 && c != '0' && c != 32;
  }

  public static void getFirmwareVersionMajor() {

    int soft1 = getFirmwareVersionMajor(versionR);
    int soft2 = getFirmwareVersionMajor(versionR);

    Console.WriteLine(soft1 + " " + soft2);
  }

  /**
   * Called to obtain the firmware version of the device
   */
  public static int getFirmwareVersionMajor(string wcomms) {
    // wcomms must be non-null here, because there is no null check. -1 marks a string too short or
    // a non-digit at index 5.
    if (wcomms.Length > 5 && char.IsDigit(wcomms[5])) {
      return (int) char.GetNumericValue(wcomms[5]);
    }
    return -1;
  }

  /**
   * Called to obtain the firmware version issue of the device
   */
  public virtual int getFirmwareVersionMinor() {
    return getFirmwareVersionMinor(versionR);
  }

  /**
   * Called to obtain the firmware version issue of the device
   */
  public static int getFirmwareVersionMinor(string wcomms) {
    // -1 is returned only when the string is shorter than 8 characters; otherwise the result is 0
    // to 99.
    int result = -1;

    if (wcomms.Length > 7) {
      int cByte1 = wcomms[6];
      int cByte2 = wcomms[7];

      int byte6 = 0;
      // The tens digit gates the units digit. "…12" gives 12 and "…1x" gives 10, while a non-digit
      // at index 6 gives 0 even when index 7 is a digit.
      if (char.IsDigit((char) cByte1)) {
        byte6 = 10 * (cByte1 - '0');
        if (char.IsDigit((char) cByte2)) {
          byte6 += (cByte2 - '0');
        }
      }
      result = byte6;
    }
    return result;
  }

  /**
   * Called to obtain the software issue number followed by the firmware version number converted to a float
   */
  public static double getSoftwareIssueNumber(string wcomms) {

    double result = 0.0f;
    int major = getFirmwareVersionMajor(wcomms);
    int minor = getFirmwareVersionMinor(wcomms);
    Console.WriteLine("Major = " + major);
    Console.WriteLine("Minor = " + minor);

    // Major 3 with minor 12 gives 3.12, and minor 5 gives 3.05. When major is -1, the result stays
    // 0 whatever the minor is.
    if (major > -1) {
      result = major;
      if (minor > -1) {
        result = result + (0.01 * minor);
      }
    }
    return result;
  }

  /**
   * Called to convert a firmware version into an integer representation of all information
   * <p>
   * Used to check if a device supports various specific features.
   */
  public static int getFirmwareVersionForSpecQuery(string wcomms) {

    int major = getFirmwareVersionMajor(wcomms);
    int minor = getFirmwareVersionMinor(wcomms);

    // Major 3 with minor 12 gives 312. Minor is never -1 once major exists, because major already
    // needs index 5, but the 300 branch covers that case.
    if (major > -1) {
      if (minor > -1) {
        return major * 100 + minor;
      }
      return major * 100;
    }
    return 0; // -1 is returned from versionMajor if the major property cannot be obtained from the comms string
  }


  private static void parseData() {

    MemoryStream bout = new MemoryStream();

    string init = "82177e7661700c0b6349353928243d22222c533d4f2c523d4f2c453d4f2c4b3d4f2c443d302e30302c483d302e30302c643d302c703d302c783d302c793d302c4e3d302e3030292c0d83";
    byte[] b = Utility.hexStringToByteArray(init);

    bout.Write(b, 0, b.Length);

    StringBuilder doc = new StringBuilder();
    // A 0x01 byte and the two bytes after it are dropped, since i += 2 plus the loop's i++ skips
    // three. On 0x82, that byte and the next eight are dropped and the ninth after it is appended.
    for (int i = 0; i < b.Length; i++) {
      if (b[i] == 0x01) {
        i += 2;
      } else {
        if (b[i] == 0x82) {
          i += 9;
        }
        // Going through sbyte sign-extends bytes above 0x7F, so 0x83 becomes U+FF83 rather than
        // U+0083.
        doc.Append((char) (sbyte) b[i]);
      }
    }

    string input = doc.ToString();

    try {
      if (input != null) {
        TrendObject trendObject = new TrendObject();
        // Removing the quote after "=" and before "," unwraps quoted values. Split('(')[1] keeps
        // only the text between the first and second "(", and each comma-separated piece is one
        // tag=value item.
        string[] splitItems = input.Replace("=\"", "=").Replace("\",", ",").Split('(')[1].Split(',');
        for (int i = 0; i < splitItems.Length; i++) {
          try {
            string item = splitItems[i];
            // An item with no "=" gets -1 here, Substring(0, -1) throws, and the item is skipped.
            int indexOfEquals = item.IndexOf("=", StringComparison.Ordinal);
            string tag = "";
            try {
              tag = splitItems[i].Substring(0, indexOfEquals);
            } catch (Exception e) {
              Console.Error.WriteLine(e);
              continue;
            }
            string value = "";
            try {
              value = splitItems[i].Substring(indexOfEquals + 1);
            } catch (Exception e) {
              Console.Error.WriteLine(e);
              continue;
            }
            // Tags other than the six listed are ignored.
            switch (tag) {
              case "$": { //Label
                trendObject.setName(value);
                break;
              }
              case "%": {
                trendObject.setUnits(value);
                break;
              }
              //Value
              case "V": {
                trendObject.setPresentValue(value);
                break;
              }
              //State value
              case "S": {
                // Only "O" in either case maps to "0"; every other state, including an empty one,
                // becomes "1".
                if (value != null) {
                  if (value.Equals("O", StringComparison.OrdinalIgnoreCase)) {
                    trendObject.setPresentValue("0");
                  } else {
                    trendObject.setPresentValue("1");
                  }
                }
                break;
              }
              case "T": {
                trendObject.setTopRange(value);
                break;
              }
              case "B": {
                trendObject.setBottomRange(value);
                break;
              }
            }
          } catch (Exception e) {
            Console.Error.WriteLine(e);
          }
        }
        Console.WriteLine("--->" + trendObject);
      }
    } catch (Exception e) {
      Console.Error.WriteLine(e);
    }
  }

  private static void parseDrivers() {
    MemoryStream bout = new MemoryStream();

    string init = "82687E766F6C0C0B63443128243D224148553120535550504C592046414E222C593D31292C443228243D224F464649434520455854524143542046414E222C593D31292C443328243D2254524143452048544720454E41424C45222C593D31292C011B8382687E766F6C0C0B63443428243D225A6F6E653120536F6C656E6F69642056616C7665222C593D31292C443528243D22546F696C6574204578747261637420456E61626C222C593D31292C443628243D2252454350542041485520535550204641011C8382687E766F6C0C0B634E222C593D31292C443728243D225A6F6E653220536F6C656E6F69642056616C7665222C593D31292C443828243D225A6F6E653320536F6C656E6F69642056616C7665222C593D31292C443928243D22424F494C45525320011D8382687E766F6C0C0B63454E41424C45222C593D31292C44313028243D224854472050554D5020435031222C593D31292C44313128243D224854472050554D5020435032222C593D31292C44313228243D224348494C4C455220454E41424C45222C011E8382687E766F6C0C0B63593D31292C44313328243D224348572050756D7020435033222C593D31292C44313428243D22222C593D30292C44313528243D22526563657074696F6E20416C6D2042757A7A6572222C593D31292C44313628243D223173011F8382687E766F6C0C0B637420466C6F6F7220457874656E646564222C593D31292C44313728243D22414855312046524F53542056414C5645222C593D32292C44313828243D224148553120434C472056414C5645222C593D32292C44313928243D2201208382687E766F6C0C0B6341485531204854472056414C5645222C593D32292C44323028243D22524543505420434C472056414C5645222C593D32292C44323128243D22524543205054204854472056414C5645222C593D32292C44323228243D224101218382687E766F6C0C0B6348553120546865726D616C20576865656C222C593D32292C44323328243D224148553120537570706C792046616E20537064222C593D32292C44323428243D224148553120457874726163742046616E20537064222C593D01228382687E766F6C0C0B6332292C44323528243D22222C593D30292C44323628243D22222C593D30292C44323728243D22222C593D30292C44323828243D22222C593D30292C44323928243D22222C593D30292C44333028243D22222C593D30292C4401238382687E766F6C0C0B63333128243D22222C593D30292C44333228243D22222C593D30292C44333328243D22222C593D30292C44333428243D22222C593D30292C44333528243D22222C593D30292C44333628243D22222C593D30292C443337282401248382687E766F6C0C0B633D22222C593D30292C44333828243D22222C593D30292C44333928243D22222C593D30292C44343028243D22222C593D30292C44343128243D22222C593D30292C44343228243D22222C593D30292C44343328243D22222C01258382687E766F6C0C0B63593D30292C44343428243D22222C593D30292C44343528243D22222C593D30292C44343628243D22222C593D30292C44343728243D22222C593D30292C44343828243D22222C593D30292C44343928243D22222C593D302901268382687E766F6C0C0B632C44353028243D22222C593D30292C44353128243D22222C593D30292C44353228243D22222C593D30292C44353328243D22222C593D30292C44353428243D22222C593D30292C44353528243D22222C593D30292C44353601278382687E766F6C0C0B6328243D22222C593D30292C44353728243D22222C593D30292C44353828243D22222C593D30292C44353928243D22222C593D30292C44363028243D22222C593D30292C44363128243D22222C593D30292C44363228243D2201288382687E766F6C0C0B63222C593D30292C44363328243D22222C593D30292C44363428243D22222C593D30292C0D042983";


    byte[] b = Utility.hexStringToByteArray(init);

    bout.Write(b, 0, b.Length);

    StringBuilder doc = new StringBuilder();
    // Here the frame holds several segments, and stripping their headers lets records that span a
    // segment boundary join back together in the text.
    for (int i = 0; i < b.Length; i++) {
      if (b[i] == 0x01) {
        i += 2;
      } else {
        if (b[i] == 0x82) {
          i += 9;
        }
        doc.Append((char) (sbyte) b[i]);
      }
    }

    string input = doc.ToString();

    List<TrendObject> trendObjects = new List<TrendObject>();

    try {
      if (input != null && input.Length > 5) {
        // Splitting on ")," separates records, each shaped like a prefix letter with a number,
        // "(", then tag=value pairs.
        string[] splitItems = input.Split(new string[] { ")," }, StringSplitOptions.None);
        for (int i = 0; i < splitItems.Length; i++) {
          try {
            string[] items = splitItems[i].Split('(');
            int instanceID = 0;
            try {
              // Substring(1) drops the one-character prefix, so "X7" gives 7; a non-numeric rest
              // skips the record.
              instanceID = int.Parse(items[0].Substring(1), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
            } catch (Exception e) {
              Console.Error.WriteLine(e);
              continue;
            }
            // A record whose number is 0 is left out of the list.
            if (instanceID != 0) {
              string[] valuesAndTags = new string[0];
              try {
                valuesAndTags = items[1].Split(',');

              } catch (Exception e) {
                Console.Error.WriteLine(e);
                continue;
              }
              string name = null;
              try {
                // This strips the three characters `$="` and the closing quote: `$="AB"` (length
                // 6) gives Substring(3, 2) = "AB", and `$=""` gives an empty name.
                name = valuesAndTags[0].Substring(3, valuesAndTags[0].Length - 1 - 3);
              } catch (Exception e) {
                Console.Error.WriteLine(e);
                continue;
              }
              int objectType = 0;
              try {
                // Substring(2) drops the "Y=" prefix, so "Y=2" parses as 2.
                objectType = int.Parse(valuesAndTags[1].Substring(2).Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
              } catch (Exception e) {
                Console.Error.WriteLine(e);
                continue;
              }
              TrendObject trendObject = new TrendObject();
              // Type 2 maps to au; type 1 and any other number map to ax.
              if (objectType == 1) {
                trendObject.settObjectType(TObjectType.ax);
              } else if (objectType == 2) {
                trendObject.settObjectType(TObjectType.au);
              } else {
                trendObject.settObjectType(TObjectType.ax);
              }
              trendObject.setInstanceNumber(instanceID);
              trendObject.setName(name);

              trendObjects.Add(trendObject);
            }
          } catch (java.lang.NumberFormatException e) {
            Console.Error.WriteLine(e);
          }
        }
      }
      Console.WriteLine("[" + string.Join(", ", trendObjects) + "]");
    } catch (Exception e) {
      Console.Error.WriteLine(e);
    }
  }

  private static string parsePresentValue(TObjectType tObjectType, string value) {
    // For types aw, ax, ay, or any type whose subtype equals al's, "O" becomes "0", "I" becomes
    // "1" and anything else becomes "inv". Other types pass through unchanged, and value must be
    // non-null on the converting path.
    if (tObjectType == TObjectType.aw || tObjectType == TObjectType.ax ||
        tObjectType == TObjectType.ay || tObjectType.getSubType() == SubObjectType.al.getSubObjectType()) {
      if (value.Equals("O", StringComparison.OrdinalIgnoreCase)) {
        value = "0";
      } else if (value.Equals("I", StringComparison.OrdinalIgnoreCase)) {
        value = "1";
      } else {
        value = "inv";
      }
    }
    return value;
  }

  private static string hexToAscii(string hexStr) {
    StringBuilder output = new StringBuilder("");

    // Each two-character hex pair becomes one char. An odd-length input makes the final Substring
    // throw.
    for (int i = 0; i < hexStr.Length; i += 2) {
      string str = hexStr.Substring(i, 2);
      output.Append((char) Convert.ToInt32(str, 16));
    }

    return output.ToString();
  }
}
