/*
 * Registers the plug-in with the host through the two assembly attributes, which name the start-up
 * class and the command class; a loader such as RunCommands reads them by reflection. When the
 * host loads the plug-in, Initialize runs Module1's value initializers one after another and then
 * sets up the piping validation rules. Terminate releases nothing. Each command method only
 * forwards to a Module1 function, so its prompts and its effect on the drawing come from that
 * function.
 */
using System;
using Autodesk.AutoCAD.Runtime;

[assembly: ExtensionApplication(typeof(PnP3dPipeUIApplication))]
[assembly: CommandClass(typeof(PnP3dPipeUICommands))]

/// <summary>
/// The module's start: the host calls Initialize when it loads the plug-in.
/// </summary>
public class PnP3dPipeUIApplication : IExtensionApplication
{
	public void Initialize()
	{
		Module1.InitializePi();
		Module1.InitializePi1();
		Module1.InitializePi2();
		Module1.InitializePi3();
		Module1.InitializePi4();
		Module1.InitializePi5();
		Module1.InitializePi6();
		Module1.InitializePi7();
		Module1.InitializePi8();
		Module1.InitializePi9();
		Module1.InitializePi10();
		Module1.InitializePi11();
		Module1.InitializePi12();
		Module1.InitializePi13();
		Module1.InitializePi14();
		Module1.InitializePi15();
		Module1.InitializePi16();
		Module1.InitializePi17();
		Module1.InitializePi18();
		Module1.InitializeHalfValue1();
		Module1.InitializeHalfValue2();
		Module1.InitializeHalfValue3();
		Module1.InitializeCopiedValue1();
		Module1.InitializeCopiedValue2();
		Module1.InitializeCopiedValue3();
		Module1.InitializeDoubledValue1();
		Module1.InitializeDoubledValue2();
		Module1.InitializeDoubledValue3();
		Module1.InitializeAliasValue1();
		Module1.InitializeAliasValue2();
		Module1.InitializeAliasValue3();
		// The validation rules are set up after every value initializer above has run.
		Module1.acppInitPipingValidationRules();
	}

	/// <summary>
	/// RunCommands calls this once input is exhausted, just before it saves the drawing; it has
	/// nothing to undo here.
	/// </summary>
	public void Terminate()
	{
	}
}

/// <summary>
/// The module's commands, under Plant 3D's command names.
/// </summary>
public class PnP3dPipeUICommands
{
	/// <summary>
	/// The attribute string is the name the user types. RunCommands matches it ignoring case and
	/// calls the method with no target and no arguments, so each command here must stay public,
	/// static and parameterless. Two methods with the same name would make RunCommands' dictionary
	/// throw at start-up.
	/// </summary>
	[CommandMethod("PLANTINSERTAUTODESKCONNECTIONPOINT")]
	public static void InsertAdskConnector() { Module1.AcPp3dInsertAdskConnectorFunc(); }

	[CommandMethod("PLANTEDITAUTODESKCONNECTIONPOINT")]
	public static void EditAdskConnector() { Module1.AcPp3dEditAdskConnectorFunc(); }

	[CommandMethod("PLANTROUTEPIPEFROMACP")]
	public static void RoutePipeFromAdskConnector() { Module1.AcPp3dRoutePipeFromAdskConnectorFunc(); }

	[CommandMethod("PLANTEQUIPMENTCREATE")]
	public static void CreateEquipment() { Module1.createEquipmentUI(); }

	[CommandMethod("PLANTEQUIPMENTMODIFY")]
	public static void ModifyEquipment() { Module1.modifyEquipmentUI(); }

	[CommandMethod("PLANTEQUIPMENTCONVERT")]
	public static void ConvertEquipment() { Module1.convertEquipment(); }

	[CommandMethod("PLANTEQUIPMENTATTACH")]
	public static void AttachEquipment() { Module1.equipmentAttach(); }

	[CommandMethod("PLANTEQUIPMENTDETACH")]
	public static void DetachEquipment() { Module1.equipmentDetach(); }

	/// <summary>
	/// The hyphenated names are separate commands from the dialog versions above; each calls
	/// Module1's command-line variant (the CLI functions).
	/// </summary>
	[CommandMethod("-PLANTEQUIPMENTCONVERT")]
	public static void ConvertEquipmentCLI() { Module1.convertEquipmentCLI(); }

	[CommandMethod("-PLANTEQUIPMENTCREATE")]
	public static void CreateEquipmentCLI() { Module1.createEquipmentCLI(); }

	[CommandMethod("-PLANTEQUIPMENTMODIFY")]
	public static void ModifyEquipmentCLI() { Module1.modifyEquipmentCLI(); }

	[CommandMethod("-PLANTEQUIPMENT")]
	public static void CreateModifyEquipmentCLI() { Module1.createModifyEquipmentCLI(); }
}
