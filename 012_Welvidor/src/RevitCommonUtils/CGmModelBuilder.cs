/*
 * Wraps a native CQbase pointer and provides helpers for building geometric models and for
 * classifying connection points. The four-argument buildGmModel supplies the active window as
 * owner, and the six-argument form appends false as a final argument. Both static mappers split
 * connection-point ids into the same ranges, one returning a connectionPointType and one a QPD
 * system number, so a range change must be made in both. setDetailMode reads a model's detail-type
 * bits, picks three detail values and always writes them back. Disposal follows the standard
 * pattern with an empty managed-cleanup hook.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;


namespace Welvidor.RevitCommonUtils
{
    public partial class CGmModelBuilder : IDisposable
    {
        /// <summary>
        /// Stored exactly as passed in. Dispose does not release it, so the caller keeps ownership
        /// and must keep it valid while the builder is in use.
        /// </summary>
        unsafe CQbase* m_qb;

        public unsafe CGmModelBuilder(CQbase* m_qb)
        {
            this.m_qb = m_qb;
        }

        private void disposeManagedResources()
        {
        }

        [
        return: MarshalAs(UnmanagedType.U1)
        ]
        public unsafe bool buildGmModel(HWND__* hwndOwner, CQpd.partClassId pcId, char* productId, sbyte* paramValues, CGmModel* gm, [
                MarshalAs(UnmanagedType.U1)
                ]
          bool catMode)
        {
            bool result = false;
            // Forwards everything and adds false as the last argument, so callers of this form
            // cannot set that option.
            result = this.buildGmModel(hwndOwner, pcId, productId, paramValues, gm, catMode, false);
            return result;
        }
        [
        return: MarshalAs(UnmanagedType.U1)
        ]
        public unsafe bool buildGmModel(CQpd.partClassId pcId, char* productId, CGmModel* gm, [
                MarshalAs(UnmanagedType.U1)
                ]
          bool catMode)
        {
            bool result = false;
            // Takes the current active window as owner and passes no paramValues to the overload
            // it calls.
            result = this.buildGmModel(Module1.GetActiveWindow(), pcId, productId, gm, catMode);
            return result;
        }

        /// <summary>
        /// Tests ranges in order: 2xx ducts, 3xx pipes, 4xx water and sprinkler, 5xx gas, 6xx
        /// sewer, 7xx cable. Ids in the gaps give unknown, for example 210 to 220, 260 to 300, 620
        /// to 700, and anything below 201 or above 719. Example: 345 falls in 341 to 349 and gives
        /// pipeSupplyCooling.
        /// </summary>
        public static connectionPointType connectionPointIdToType(int connectionPointId)
        {
            connectionPointType result;
            if (connectionPointId >= 201 && connectionPointId <= 209)
            {
                result = connectionPointType.ductUndefined;
            }
            else if (connectionPointId >= 221 && connectionPointId <= 229)
            {
                result = connectionPointType.ductSupply;
            }
            else if (connectionPointId >= 231 && connectionPointId <= 239)
            {
                result = connectionPointType.ductOutdoor;
            }
            else if (connectionPointId >= 241 && connectionPointId <= 249)
            {
                result = connectionPointType.ductExtract;
            }
            else if (connectionPointId >= 251 && connectionPointId <= 259)
            {
                result = connectionPointType.ductExhaust;
            }
            else if (connectionPointId >= 301 && connectionPointId <= 319)
            {
                result = connectionPointType.pipeUndefined;
            }
            else if (connectionPointId >= 321 && connectionPointId <= 329)
            {
                result = connectionPointType.pipeSupply;
            }
            else if (connectionPointId >= 331 && connectionPointId <= 339)
            {
                result = connectionPointType.pipeSupplyHeating;
            }
            else if (connectionPointId >= 341 && connectionPointId <= 349)
            {
                result = connectionPointType.pipeSupplyCooling;
            }
            else if (connectionPointId >= 351 && connectionPointId <= 359)
            {
                result = connectionPointType.pipeReturn;
            }
            else if (connectionPointId >= 361 && connectionPointId <= 369)
            {
                result = connectionPointType.pipeReturnHeating;
            }
            else if (connectionPointId >= 371 && connectionPointId <= 379)
            {
                result = connectionPointType.pipeReturnCooling;
            }
            else if (connectionPointId >= 381 && connectionPointId <= 389)
            {
                result = connectionPointType.pipeHeating;
            }
            else if (connectionPointId >= 391 && connectionPointId <= 399)
            {
                result = connectionPointType.pipeCooling;
            }
            else if (connectionPointId >= 421 && connectionPointId <= 439)
            {
                result = connectionPointType.waterCold;
            }
            else if (connectionPointId >= 441 && connectionPointId <= 459)
            {
                result = connectionPointType.waterHot;
            }
            else if (connectionPointId >= 461 && connectionPointId <= 479)
            {
                result = connectionPointType.waterCirculation;
            }
            else if (connectionPointId >= 481 && connectionPointId <= 499)
            {
                result = connectionPointType.sprinkler;
            }
            else if (connectionPointId >= 501 && connectionPointId <= 599)
            {
                result = connectionPointType.gas;
            }
            else if (connectionPointId >= 601 && connectionPointId <= 619)
            {
                result = connectionPointType.sewer;
            }
            else if (connectionPointId >= 701 && connectionPointId <= 719)
            {
                result = connectionPointType.cable;
            }
            else
            {
                result = connectionPointType.unknown;
            }
            return result;
        }

        /// <summary>
        /// Uses the same ranges as connectionPointIdToType and returns 0 when no range matches. The
        /// ranges 301 to 319, 381 to 389 and 391 to 399 all return 10, so the number cannot be
        /// mapped back to a single range. Example: 355 falls in 351 to 359 and returns 12.
        /// </summary>
        public static int connectionPointIdToSystemTypeQpd(int connectionPointId)
        {
            int result;
            if (connectionPointId >= 201 && connectionPointId <= 209)
            {
                result = 50;
            }
            else if (connectionPointId >= 221 && connectionPointId <= 229)
            {
                result = 51;
            }
            else if (connectionPointId >= 231 && connectionPointId <= 239)
            {
                result = 53;
            }
            else if (connectionPointId >= 241 && connectionPointId <= 249)
            {
                result = 52;
            }
            else if (connectionPointId >= 251 && connectionPointId <= 259)
            {
                result = 54;
            }
            else if (connectionPointId >= 301 && connectionPointId <= 319)
            {
                result = 10;
            }
            else if (connectionPointId >= 321 && connectionPointId <= 329)
            {
                result = 11;
            }
            else if (connectionPointId >= 331 && connectionPointId <= 339)
            {
                result = 14;
            }
            else if (connectionPointId >= 341 && connectionPointId <= 349)
            {
                result = 13;
            }
            else if (connectionPointId >= 351 && connectionPointId <= 359)
            {
                result = 12;
            }
            else if (connectionPointId >= 361 && connectionPointId <= 369)
            {
                result = 16;
            }
            else if (connectionPointId >= 371 && connectionPointId <= 379)
            {
                result = 15;
            }
            else if (connectionPointId >= 381 && connectionPointId <= 389)
            {
                result = 10;
            }
            else if (connectionPointId >= 391 && connectionPointId <= 399)
            {
                result = 10;
            }
            else if (connectionPointId >= 421 && connectionPointId <= 439)
            {
                result = 21;
            }
            else if (connectionPointId >= 441 && connectionPointId <= 459)
            {
                result = 22;
            }
            else if (connectionPointId >= 461 && connectionPointId <= 479)
            {
                result = 17;
            }
            else if (connectionPointId >= 481 && connectionPointId <= 499)
            {
                result = 31;
            }
            else if (connectionPointId >= 501 && connectionPointId <= 599)
            {
                result = 45;
            }
            else if (connectionPointId >= 601 && connectionPointId <= 619)
            {
                result = 40;
            }
            else if (connectionPointId >= 701 && connectionPointId <= 719)
            {
                result = 61;
            }
            else
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Always writes a detail setting back to the model, even when it returns false. It returns
        /// false in two cases: bit 2 is set with forceCATConversion but bit 1 is not, or neither
        /// bit is set. Example: flags 3 with forcing give (1, 0, 0) and true. Flags 2 with catMode
        /// and no forcing give (2, 4, 1) and true. Flags 0 give (2, 4, 4) and false.
        /// </summary>
        [
        return: MarshalAs(UnmanagedType.U1)
        ]
        public unsafe static bool setDetailMode(CQmodel* qm, [
                MarshalAs(UnmanagedType.U1)
                ]
          bool catMode, [
                MarshalAs(UnmanagedType.U1)
                ]
          bool forceCATConversion)
        {
            short detailmode;
            short detailCAT;
            short detailHVAC;
            bool result = true;
            short qmodelDetailType = Module1.getQmodelDetailType(qm);
            // Bit 2 is checked first. When it is set, bit 1 matters only if forceCATConversion is
            // true.
            if ((qmodelDetailType & 2) != 0)
            {
                if (forceCATConversion)
                {
                    if ((qmodelDetailType & 1) != 0)
                    {
                        detailmode = 1;
                        detailCAT = 0;
                        detailHVAC = 0;
                    }
                    else
                    {
                        // Writes the same values as the unforced bit-2 branch but reports false,
                        // so the caller can tell that forcing found no bit 1.
                        if (catMode)
                        {
                            result = false;
                            detailmode = 2;
                            detailCAT = 4;
                            detailHVAC = 1;
                        }
                        else
                        {
                            result = false;
                            detailmode = 2;
                            detailCAT = 4;
                            detailHVAC = 4;
                        }
                    }
                }
                else
                {
                    // catMode changes only the third value: 1 when true, 4 when false.
                    if (catMode)
                    {
                        detailmode = 2;
                        detailCAT = 4;
                        detailHVAC = 1;
                    }
                    else
                    {
                        detailmode = 2;
                        detailCAT = 4;
                        detailHVAC = 4;
                    }
                }
            }
            else if ((qmodelDetailType & 1) != 0)
            {
                detailmode = 1;
                detailCAT = 0;
                detailHVAC = 0;
            }
            else
            {
                // Neither bit is set, so this writes the non-CAT bit-2 values and returns false.
                result = false;
                detailmode = 2;
                detailCAT = 4;
                detailHVAC = 4;
            }
            // This call runs on every path, so the model is updated whatever the result.
            Module1.setQmodelDetailType(qm, detailmode, detailCAT, detailHVAC);
            return result;
        }

        [
        return: MarshalAs(UnmanagedType.U1)
        ]
        public unsafe static bool setDetailMode(CQmodel* qm, [
                MarshalAs(UnmanagedType.U1)
                ]
          bool catMode)
        {
            bool result = false;
            // Equals the three-argument form with forcing off, so it returns false only when
            // neither detail bit is set.
            result = CGmModelBuilder.setDetailMode(qm, catMode, false);
            return result;
        }

        /// <summary>
        /// True, as passed by Dispose(), runs the managed cleanup; false does nothing here.
        /// </summary>
        protected virtual void Dispose([
                MarshalAs(UnmanagedType.U1)
                ]
          bool A_0)
        {
            if (A_0)
            {
                this.disposeManagedResources();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            // Tells the GC that no finalizer needs to run after explicit disposal.
            GC.SuppressFinalize(this);
        }
    }
}
