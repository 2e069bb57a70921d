namespace Welvidor.RevitCommonUtils
{
    public partial class CProductFamily
    {
        /// <summary>
        /// Frees the native objects this object owns; each is freed once. Product families that
        /// own no other native objects release through these.
        /// </summary>
        protected unsafe void finalizeResources()
        {
            if (m_mcs2Dsymbol != null)
            {
                Module1.deleteSymbolModel(m_mcs2Dsymbol, 1u);
                m_mcs2Dsymbol = null;
            }
            if (m_mcsAdditional2Dsymbol != null)
            {
                Module1.deleteSymbolModel(m_mcsAdditional2Dsymbol, 1u);
                m_mcsAdditional2Dsymbol = null;
            }
            if (m_gmModel != null)
            {
                NativeModule.DeleteGmModel(m_gmModel, 1u);
                m_gmModel = null;
            }
        }

        protected void disposeResources()
        {
            finalizeResources();
        }

        protected void disposeUnmanagedResources()
        {
            finalizeResources();
        }

        protected void disposeManagedResources()
        {
            finalizeResources();
        }
    }

    public partial class CFanFamily
    {
        /// <summary>
        /// Frees the native objects this object owns; each is freed once.
        /// </summary>
        private unsafe void finalizeResources()
        {
            if (m_ductSize != null)
            {
                std.Crt.delete(m_ductSize);
                m_ductSize = null;
            }
        }

        private void disposeResources()
        {
            finalizeResources();
        }
    }

    public partial class CStdAhuFamily
    {
        /// <summary>
        /// Frees the native objects this object owns; each is freed once.
        /// </summary>
        private unsafe void finalizeResources()
        {
            if (m_ductSize != null)
            {
                std.Crt.delete(m_ductSize);
                m_ductSize = null;
            }
        }

        private void disposeResources()
        {
            finalizeResources();
        }
    }

    public partial class CAirTerminalFamily
    {
        /// <summary>
        /// Frees the native objects this object owns; each is freed once.
        /// </summary>
        private unsafe void finalizeResources()
        {
            if (m_ductSize != null)
            {
                std.Crt.delete(m_ductSize);
                m_ductSize = null;
            }
            if (m_airArrowSymbol != null)
            {
                Module1.deleteSymbolModel(m_airArrowSymbol, 1u);
                m_airArrowSymbol = null;
            }
        }

        private void disposeResources()
        {
            finalizeResources();
        }
    }

    public partial class CDuctComponentFamily
    {
        /// <summary>
        /// Frees the native objects this object owns; each is freed once.
        /// </summary>
        private unsafe void finalizeResources()
        {
            if (m_ductSize != null)
            {
                std.Crt.delete(m_ductSize);
                m_ductSize = null;
            }
            if (m_dimensions != null)
            {
                std.Crt.delete(m_dimensions);
                m_dimensions = null;
            }
        }

        private void disposeResources()
        {
            finalizeResources();
        }
    }

    public partial class CCoolingBeamFamily
    {
        /// <summary>
        /// Frees the native objects this object owns; each is freed once.
        /// </summary>
        private unsafe void finalizeResources()
        {
            if (m_ductSize != null)
            {
                std.Crt.delete(m_ductSize);
                m_ductSize = null;
            }
            if (m_airArrowSymbol != null)
            {
                Module1.deleteSymbolModel(m_airArrowSymbol, 1u);
                m_airArrowSymbol = null;
            }
        }

        private void disposeResources()
        {
            finalizeResources();
        }
    }

    public partial class CPipeComponentFamily
    {
        /// <summary>
        /// Frees the native objects this object owns; each is freed once.
        /// </summary>
        private unsafe void finalizeResources()
        {
            if (m_dimensions != null)
            {
                std.Crt.delete(m_dimensions);
                m_dimensions = null;
            }
        }

        private void disposeResources()
        {
            finalizeResources();
        }
    }

    public partial class CElectricalFamily
    {
        /// <summary>
        /// Frees the native objects this object owns; each is freed once.
        /// </summary>
        private unsafe void disposeUnmanagedResources()
        {
            if (m_dimensions != null)
            {
                std.Crt.delete(m_dimensions);
                m_dimensions = null;
            }
        }

        private void disposeManagedResources()
        {
            disposeUnmanagedResources();
        }
    }

    public partial class CDistributionBoxFamily
    {
        /// <summary>
        /// Frees the native objects this object owns; each is freed once.
        /// </summary>
        private unsafe void disposeUnmanagedResources()
        {
            if (m_dimensions != null)
            {
                std.Crt.delete(m_dimensions);
                m_dimensions = null;
            }
        }
    }

    public partial class CPipeShuntFamily
    {
        /// <summary>
        /// Frees the native objects this object owns; each is freed once.
        /// </summary>
        private unsafe void disposeUnmanagedResources()
        {
            if (m_pipeConnectionInfoType != null)
            {
                std.Crt.delete(m_pipeConnectionInfoType);
                m_pipeConnectionInfoType = null;
            }
        }

        private void disposeManagedResources()
        {
            disposeUnmanagedResources();
        }
    }

    public partial class COperatingArea
    {
        /// <summary>
        /// Frees the native objects this object owns; each is freed once.
        /// </summary>
        private unsafe void finalizeNative()
        {
            if (m_oprRadius_mm != null)
            {
                Module1.gma(m_oprRadius_mm);
                std.Crt.delete(m_oprRadius_mm);
                m_oprRadius_mm = null;
            }
            if (m_oprAngle_deg != null)
            {
                Module1.gma(m_oprAngle_deg);
                std.Crt.delete(m_oprAngle_deg);
                m_oprAngle_deg = null;
            }
        }

        private void DisposeInternal()
        {
            finalizeNative();
        }
    }

    public partial class CProductImportedContentInfo
    {
        /// <summary>
        /// Frees the native objects this object owns; each is freed once.
        /// </summary>
        private unsafe void finalizeNative()
        {
            if (m_mcs2Dsymbol != null)
            {
                Module1.deleteSymbolModel(m_mcs2Dsymbol, 1u);
                m_mcs2Dsymbol = null;
            }
        }

        private void DisposeInternal()
        {
            finalizeNative();
        }
    }

}
