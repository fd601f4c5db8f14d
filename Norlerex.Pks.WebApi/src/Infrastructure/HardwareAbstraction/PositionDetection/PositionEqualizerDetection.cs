/*
 * Decides whether two positions match under a template. Only the axes the template marks for
 * interpretation are compared, each against a digit threshold chosen by the template's tolerance
 * level. The first axis that fails returns false, and when no axis is selected the positions
 * always count as equal.
 */
using System;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Storage;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PositionDetection
{
    public static class PositionEqualizerDetection
    {
        public static bool IsEqual(this WorldPosition position,
            WorldPosition anotherPosition,
            DefaultTemplates template,
            DiagnosticSettingDb diagnosticSettingDb)
        {
            if (template.InterpretXCoordinate)
            {
                if (!IsEqual(position.X,anotherPosition.X,template.PositionTolerance, diagnosticSettingDb))
                    return false;
            }
            
            if (template.InterpretYCoordinate)
            {
                if (!IsEqual(position.Y,anotherPosition.Y,template.PositionTolerance, diagnosticSettingDb))
                    return false;
            }
 
            if (template.InterpretZCoordinate)
            {
                if (!IsEqual(position.Z,anotherPosition.Z,template.PositionTolerance, diagnosticSettingDb))
                    return false;
            }

            return true;
        }

        private static bool IsEqual(int onePosition,
            int anotherPosition,
            PositionTolerance templatesPositionTolerance, DiagnosticSettingDb diagnosticSettingDb)
        {
            // High uses DigitsStandardDifference, Low uses DigitsMaximumDifference and Standard
            // uses DigitsMinimumDifference. The test is strict, so with a threshold of 10 a
            // difference of 9 matches and 10 does not.
            if (templatesPositionTolerance == PositionTolerance.High)
                return Math.Abs(anotherPosition - onePosition) < diagnosticSettingDb.DigitsStandardDifference;
            
            if (templatesPositionTolerance == PositionTolerance.Low)
                return Math.Abs(anotherPosition - onePosition) < diagnosticSettingDb.DigitsMaximumDifference;
            
            if (templatesPositionTolerance == PositionTolerance.Standard)
                return Math.Abs(anotherPosition - onePosition) < diagnosticSettingDb.DigitsMinimumDifference;

            // Any other tolerance value accepts the axis as equal.
            return true;
        }
        
    }
}
