/*
 * Base for fieldbus setting access on top of ASTData. Reading and writing throw
 * NotSupportedException and IsFieldBusWriting reports false until a derived class overrides them.
 */
using System;
using Norlerex.ADSHttp.ASTCommon.XP.Structs;
using Norlerex.ADSHttp.ASTCommon.XP.Structs.Fieldbus;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    public abstract class ASTFieldBusSetting : ASTData, IASTFieldBusSetting
    {
        protected ASTFieldBusSetting()
        {
        }

        protected ASTFieldBusSetting(String aURL, String aReadPostData)
            : base(aURL, aReadPostData)
        {
        }

        public virtual FieldBusSettings ReadFieldBusSetting()
        {
            throw new NotSupportedException();
        }

        public virtual bool WriteFieldBusSetting(FieldBusSettingsPayload settingsPayload)
        {
            throw new NotSupportedException();
        }

        public virtual bool IsFieldBusWriting()
        {
            return false;
        }
    }
}
