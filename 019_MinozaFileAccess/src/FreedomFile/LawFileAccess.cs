/*
 * Loads a law file from disk and applies its focal law settings to one group on both the business
 * side and the model side. LoadLawFile runs a fixed chain of checks: the file exists, the group ID
 * resolves on both sides, the group's probe assembly is found, and the file parses. Each failure
 * adds an entry to the shared OpenResult and returns early. Only when every check passes are the
 * laws configured, the file name set on the model group and the raw file bytes stored on the
 * business group.
 */
using System.IO;
using System.Linq;
using Minoza.BusinessCore;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.PhasedArray;
using Minoza.FileAccess.Helper;
using Minoza.Model.File;
using Minoza.Model.Validation;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.FileAccess.FreedomFile
{
    /// <summary>
    /// Used to generate or read a LawFile containing the law configuration.
    /// </summary>
    public static class LawFileAccess
    {
        /// <summary>
        /// Constant representing the major version of the Law File format.
        /// </summary>
        public const uint LawFileVersionMajor = 5;

        /// <summary>
        /// Constant representing the minor version of the Law File format.
        /// </summary>
        public const uint LawFileVersionMinor = 3;

        /// <summary>
        /// Loads the law file and updates the business context group and model group with the corresponding law configuration values
        /// </summary>
        /// <param name="lawFilePath">Absolute route to the law file</param>
        /// <param name="groupId">Requested group ID to be updated.</param>
        /// <param name="contextGroupList">The list of context groups loaded on the business side.</param>
        /// <param name="groups">Groups the connector will belong to.</param>
        public static OpenResult LoadLawFile(string lawFilePath, uint groupId, IContextGroupList contextGroupList, IGroups groups, IPhasedArrayTechnology phasedArrayTechnology, LawFileValidator validator)
        {
            OpenResult results = new();

            // Because of short-circuiting, the group lookup is skipped when the file is missing,
            // so only FileDoesNotExist is reported in that case.
            if (!ValidateFilePath(lawFilePath, results) || !
                TryGetGroup(groupId, results, contextGroupList, groups, out IContextGroup? businessGroup, out IGroup? modelGroup))
            {
                return results;
            }

            if (!TryGetConnector(businessGroup, phasedArrayTechnology, out var probeAssembly, results))
            {
                return results;
            }

            // Parsing happens only after the group and connector are known, so a bad file name or
            // group never causes a read attempt.
            if (!ReadLawFile(lawFilePath, results, out var laws))
            {
                return results;
            }

            var lawsConfig = LawFileConverter.ConvertFromLawFile(laws, businessGroup, phasedArrayTechnology);

            // The cast yields null when the group is not a conventional phased array group;
            // ValidateParameters then records InvalidGroup, and the check at results.Any stops
            // before the configurator is built.
            var paBusinessGroup = businessGroup as IPhasedArrayConventionalContextGroup;
            ValidateParameters(lawsConfig, paBusinessGroup, results);

            // With no validator, only the null checks in ValidateParameters guard the
            // configuration step.
            if (validator is not null)
            {
                validator.Validate(laws, results);
                validator.Validate(lawsConfig, probeAssembly, contextGroupList, results);
            }

            // Both the raw laws and the converted configuration are validated before anything is
            // changed, so a file with errors leaves the groups untouched.
            if (results.Any)
            {
                return results;
            }

            var lawFileConfigurator = new LawFileConfigurator(paBusinessGroup, probeAssembly);
            lawFileConfigurator.ConfigureLawsFromLawFile(lawsConfig);

            var setupFileName = Path.GetFileName(lawFilePath);
            modelGroup.FormationSettings.Custom.Value.SetFileName(setupFileName);

            // The file is read again as raw bytes so the unparsed content can be kept on the
            // business group next to the applied configuration.
            var lawFileBytes = System.IO.File.ReadAllBytes(lawFilePath);

            if (paBusinessGroup is not null)
            {
                paBusinessGroup.LawFile = lawFileBytes;
            }

            return results;
        }

        private static bool TryGetConnector(IContextGroup businessGroup, IPhasedArrayTechnology phasedArrayTechnology, out IPhasedArrayProbeAssembly probeAssembly, OpenResult results)
        {
            if (!phasedArrayTechnology.TryGetProbeAssembly(businessGroup.ProbeAssemblyIdentifier, out probeAssembly))
            {
                results.Validation.Add(ValidationType.ConnectorIdentifierNotFound);
                return false;
            }

            return true;
        }

        private static bool ValidateFilePath(string lawFilePath, OpenResult results)
        {
            if (!System.IO.File.Exists(lawFilePath))
            {
                results.OpenError.Add(FileErrorType.FileDoesNotExist);
                return false;
            }

            return true;
        }

        private static bool TryGetGroup(uint groupId, OpenResult results, IContextGroupList contextGroupList, IGroups groups, out IContextGroup? businessGroup, out IGroup? modelGroup)
        {
            if (!contextGroupList.TryGetContextGroup(groupId, out businessGroup) ||
                !groups.TryGetById(groupId, out modelGroup))
            {
                results.Validation.Add(ValidationType.InvalidGroup);
                // TryGetContextGroup may already have set businessGroup before the model lookup
                // failed, so both outputs are cleared to give callers a consistent null pair.
                businessGroup = null;
                modelGroup = null;
                return false;
            }

            return true;
        }

        private static bool ReadLawFile(string lawFilePath, OpenResult results, out System.Collections.Generic.IReadOnlyList<LawFileSerializer.Law> laws)
        {
            try
            {
                // Any exception from Read, including I/O errors, is reported as
                // PhasedArrayLawReadInvalidStructure, and laws is left null.
                laws = (new LawFileSerializer.LawFile()).Read(lawFilePath);
            }
            catch (System.Exception)
            {
                results.OpenError.Add(FileErrorType.PhasedArrayLawReadInvalidStructure);
                laws = null;
                return false;
            }

            return true;
        }

        private static void ValidateParameters(LawsConfiguration lawsConfiguration, IPhasedArrayConventionalContextGroup paBusinessGroup, OpenResult results)
        {
            // The conversion result and the group cast both feed this check, and a null in either
            // is reported as InvalidGroup.
            if (lawsConfiguration is null || paBusinessGroup is null)
            {
                results.Validation.Add(ValidationType.InvalidGroup);
            }
        }
    }
}
