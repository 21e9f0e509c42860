/*
 * Lists the part types offered by two parts repositories, one for custom parts and one for
 * placeholders, each loaded for imperial or metric units. Both list methods point the repository's
 * string table at two files: a culture-specific translation file under a registry-derived folder,
 * and a culture-named customization file beside the executable. They then query EngineeringItems
 * and wrap each part in a PlaceholderType that carries its display name.
 * IsPlaceholderSpecAvailable checks the current project's spec folder for both placeholder spec
 * sheets.
 */
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.ProcessPower.PnP3dPlaceholderUtil
{
	public class PlaceholderTypes
	{
		public PlaceholderType m_selectedType;

		public PlaceholderTypes()
		{
			m_selectedType = null;
		}

		public static List<PlaceholderType> GetCustomPartsTypeList([MarshalAs(UnmanagedType.U1)] bool bImperial)
		{
			List<PlaceholderType> list = new List<PlaceholderType>();
			PartsRepository.PartsRepository customPartsRepository = PlaceholderType.GetCustomPartsRepository(bImperial);
			// A missing repository yields an empty list, never null, so callers can iterate
			// without a null check.
			if (customPartsRepository == null)
			{
				return list;
			}
			string[] commandLineArgs = Environment.GetCommandLineArgs();
			string exeFolder = string.Empty;
			if (commandLineArgs != null)
			{
				// The executable folder comes from the first command-line argument. For example,
				// an argument of dir\app.exe gives dir, and under an en-US UI culture the
				// customization file becomes dir\en-US.xml.
				exeFolder = System.IO.Path.GetDirectoryName(commandLineArgs[0]);
			}
			AppStringTableReader appStringTableReader = new AppStringTableReader();
			System.Globalization.CultureInfo currentUICulture = System.Globalization.CultureInfo.CurrentUICulture;
			// The translation path is built as the registry-derived folder, then the culture name,
			// then DisplayNames.xml.
			string translationFile = System.IO.Path.Combine(RegUtils.GetLocalMachineVerticalEnvPath(), currentUICulture.Name);
			translationFile = System.IO.Path.Combine(translationFile, "DisplayNames.xml");
			string customizationFile = System.IO.Path.Combine(exeFolder, currentUICulture.Name + ".xml");
			appStringTableReader.TranslationFile = translationFile;
			appStringTableReader.CustomizationFile = customizationFile;
			customPartsRepository.StringTable = appStringTableReader;
			// The filter excludes parts whose PnPClassName is Pipe, so pipes never appear in the
			// custom list.
			PartQueryResults partQueryResults = customPartsRepository.SelectParts("EngineeringItems", "PnPClassName <> 'Pipe'");
			try
			{
				Part part;
				// NextPart returns null at the end of the results. Each non-null part becomes one
				// PlaceholderType with no deduplication, so repeated parts stay repeated in the
				// list.
				while (true)
				{
					part = partQueryResults.NextPart();
					if (null == part)
					{
						break;
					}
					PlaceholderType placeholderType = new PlaceholderType();
					placeholderType.CurrentPart = part;
					placeholderType.PartType = part.PartType;
					placeholderType.Imperial = bImperial;
					placeholderType.PartDisplayName = customPartsRepository.GetPartTypeDisplayName(placeholderType.PartType);
					list.Add(placeholderType);
				}
			}
			finally
			{
				// The query results are disposed even when building a PlaceholderType throws.
				partQueryResults?.Dispose();
			}
			return list;
		}

		public static List<PlaceholderType> GetPlaceholderTypeList([MarshalAs(UnmanagedType.U1)] bool bImperial)
		{
			List<PlaceholderType> list = new List<PlaceholderType>();
			PartsRepository.PartsRepository placeholderRepository = PlaceholderType.GetPlaceholderRepository(bImperial);
			if (placeholderRepository == null)
			{
				return list;
			}
			string[] commandLineArgs = Environment.GetCommandLineArgs();
			string exeFolder = string.Empty;
			if (commandLineArgs != null)
			{
				exeFolder = System.IO.Path.GetDirectoryName(commandLineArgs[0]);
			}
			AppStringTableReader appStringTableReader = new AppStringTableReader();
			System.Globalization.CultureInfo currentUICulture = System.Globalization.CultureInfo.CurrentUICulture;
			string translationFile = System.IO.Path.Combine(RegUtils.GetLocalMachineVerticalEnvPath(), currentUICulture.Name);
			translationFile = System.IO.Path.Combine(translationFile, "DisplayNames.xml");
			string customizationFile = System.IO.Path.Combine(exeFolder, currentUICulture.Name + ".xml");
			appStringTableReader.TranslationFile = translationFile;
			appStringTableReader.CustomizationFile = customizationFile;
			placeholderRepository.StringTable = appStringTableReader;
			// No filter is passed here, unlike the custom list, so every EngineeringItems part is
			// included.
			PartQueryResults partQueryResults = placeholderRepository.SelectParts("EngineeringItems", null);
			try
			{
				Part part;
				while (true)
				{
					part = partQueryResults.NextPart();
					if (null == part)
					{
						break;
					}
					PlaceholderType placeholderType = new PlaceholderType();
					placeholderType.CurrentPart = part;
					placeholderType.PartType = part.PartType;
					placeholderType.Imperial = bImperial;
					placeholderType.PartDisplayName = placeholderRepository.GetPartTypeDisplayName(placeholderType.PartType);
					list.Add(placeholderType);
				}
			}
			finally
			{
				partQueryResults?.Dispose();
			}
			return list;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsPlaceholderSpecAvailable()
		{
			// Returns false as soon as there is no current project, no Piping part or no metric
			// spec file. It returns true only when both PlaceHolder Metric.pspc and PlaceHolder
			// Imperial.pspc exist in SpecSheetsDirectory.
			PlantProject currentProject = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;
			if (null == currentProject)
			{
				return false;
			}
			// The cast is direct, so a Piping entry of another type throws InvalidCastException
			// instead of returning false.
			PipingProject pipingProject = (PipingProject)currentProject.ProjectParts["Piping"];
			if (null == pipingProject)
			{
				return false;
			}
			if (!System.IO.File.Exists(System.IO.Path.Combine(pipingProject.SpecSheetsDirectory, "PlaceHolder Metric.pspc")))
			{
				return false;
			}
            return System.IO.File.Exists(System.IO.Path.Combine(pipingProject.SpecSheetsDirectory, "PlaceHolder Imperial.pspc"));
		}
	}

}
