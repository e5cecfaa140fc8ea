// Does the caller's part (the .NET Native runtime's) for two of 006's jobs and prints the results:
// marshals the Win2D text structs to their native form and back, and activates
// EasClientDeviceInformation to read this machine's description.
using System;
using Microsoft.Graphics.Canvas.Text;
using Windows.Security.ExchangeActiveSyncProvisioning;

// Sets every field, so the round trip below can be checked field by field against these values.
var script = new CanvasScriptProperties { IsoScriptCode = "Latn", IsoScriptNumber = 215, ClusterLookahead = 1, JustificationCharacter = " ", UsesWordDividers = true };
CanvasScriptProperties__Impl.Marshal__SafeToUnsafe(ref script, out var nativeScript);
// Prints the native form before converting back: the two string handles, and the flag as the byte
// it was marshalled to.
Console.WriteLine($"script: native strings at 0x{nativeScript.IsoScriptCode.handle:x} and 0x{nativeScript.JustificationCharacter.handle:x}, UsesWordDividers byte {nativeScript.UsesWordDividers}");
// Converts back before the cleanup call below, while the native form is still as the forward
// marshal left it.
CanvasScriptProperties__Impl.Marshal__UnsafeToSafe(ref nativeScript, out var scriptBack);
CanvasScriptProperties__Impl.Cleanup__Unsafe(ref nativeScript);
Console.WriteLine($"script back: {scriptBack.IsoScriptCode} {scriptBack.IsoScriptNumber} lookahead {scriptBack.ClusterLookahead} justification '{scriptBack.JustificationCharacter}' word dividers {scriptBack.UsesWordDividers}");

// Only two fields are set and the rest keep their defaults, so the printed diacritic value shows
// what a default becomes after the round trip.
var shaping = new CanvasGlyphShaping { Justification = CanvasGlyphJustification.Whitespace, IsClusterStart = true };
CanvasGlyphShaping__Impl.Marshal__SafeToUnsafe(ref shaping, out var nativeShaping);
CanvasGlyphShaping__Impl.Marshal__UnsafeToSafe(ref nativeShaping, out var shapingBack);
Console.WriteLine($"shaping: {shapingBack.Justification} cluster start {shapingBack.IsClusterStart} diacritic {shapingBack.IsDiacritic}");

// A fractional minimum beside whole numbers lets the printout show float values surviving the
// round trip, as 0.5..4.
var opportunity = new CanvasJustificationOpportunity { ExpansionMinimum = 0.5f, ExpansionMaximum = 4, CompressionMaximum = 1, ExpansionPriority = 2, ApplyToTrailingEdge = true };
CanvasJustificationOpportunity__Impl.Marshal__SafeToUnsafe(ref opportunity, out var nativeOpportunity);
CanvasJustificationOpportunity__Impl.Marshal__UnsafeToSafe(ref nativeOpportunity, out var opportunityBack);
Console.WriteLine($"justification: expand {opportunityBack.ExpansionMinimum}..{opportunityBack.ExpansionMaximum} priority {opportunityBack.ExpansionPriority} trailing edge {opportunityBack.ApplyToTrailingEdge}");

// Each of the three reads below asks this one object for one part of the machine description.
var device = new EasClientDeviceInformation();
Console.WriteLine($"operating system: {device.get_OperatingSystem()}");
Console.WriteLine($"manufacturer: {device.get_SystemManufacturer()}");
Console.WriteLine($"product: {device.get_SystemProductName()}");
