/*
 * Builds a collar in a family document where a branch pipe meets a main pipe. It makes a hollow
 * solid extrusion on a plane through the branch base point and a void extrusion on a plane through
 * the main base point, then combines the two. The diameters, base points and normals must be set
 * through the write-only properties before CCCollar runs. The wall thickness m_faceThickness and
 * the error fields m_errCount, geomErr and m_errorInfo come from QMDBase. Radii are clamped to a
 * minimum of oUnit.mmTofeet(1), and extrusion lengths follow from the distance between the two
 * base points. Any exception is recorded in the error fields instead of being thrown.
 */
using System;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Creation;

using Welvidor.RevitAPI.Geometry;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// CCCollarを作る
    /// 　配管同士をAとTで結合する際のガード
    /// </summary>
    public class QMDCCCollar : QMDBase
    {
        #region field
        private double m_diameterMain;
        private double m_diameterBranch;
        private XYZ m_basePointMain;
        private XYZ m_basePointBranch;
        private XYZ m_normalMain;
        private XYZ m_normalBranch;
        #endregion


        #region プロパティ
        public double DiameterMain
        {
            set { m_diameterMain = value; }
        }

        public double DiameterBranch
        {
            set { m_diameterBranch = value; }
        }

        public XYZ BasePointMain
        {
            set { m_basePointMain = value; }
        }

        public XYZ BasePointBranch
        {
            set { m_basePointBranch = value; }
        }

        public XYZ NormalMain
        {
            set { m_normalMain = value; }
        }

        public XYZ NormalBranch
        {
            set { m_normalBranch = value; }
        }
        #endregion

        /// <summary>
        /// CCCollarメソッド
        /// </summary>
        /// <param name="m_revitApp"></param>
        /// <param name="m_familyDocument"></param>
        public void CCCollar(Autodesk.Revit.ApplicationServices.Application m_revitApp,
                             Autodesk.Revit.DB.Document m_familyDocument)
        {            
            Autodesk.Revit.Creation.FamilyItemFactory familyCreateTools = null;
            Plane planeBranch = null;
            Plane planeMain = null;
            SketchPlane skplBranch = null;
            SketchPlane skplMain = null;
            CurveArrArray profileAppend1 = null;
            CurveArrArray profileAppend2 = null;
            Profile profile1 = null;

            double extrusionStart1;
            double extrusionLength1;
            double baseRadius;

            Unit oUnit = null;

            double extrusionLen;
            double matRad;
            double retVal;

            try
            {
                // 最初にFamily Tools Instanceを定義しておく（nullではうまくいかないため）
                familyCreateTools = m_familyDocument.FamilyCreate;

                // extrusionStart1の既定値を０として設定する.
                extrusionStart1 = 0;
                extrusionLength1 = 0;

                // 最初に平面パスを計算します

                // Branchの平面はXYタイプから始まり、最終的な位置に対してXYタイプ 2からソリッド押出を作成します。

                // Main平面はYZから始まり、押出を行い、基準クランプを作成します。(それ自体が正方形 2ftから始まります)。

                // Branchの平面と押出を開始するための平坦化
                planeBranch = PlaneExtension.Create(m_normalBranch, m_basePointBranch, m_familyDocument);

                // addin code：先ほどの平坦化から始める
                skplBranch = SketchPlane.Create(m_familyDocument, planeBranch);

                // Family Tools Instanceで押出した最初の側面
                // Main平面を作成し、XZ平面の原点(どこか)に押し出します。

                // Branchの平坦化
                planeMain = PlaneExtension.Create(m_normalMain, m_basePointMain, m_familyDocument);

                skplMain = SketchPlane.Create(m_familyDocument, planeMain);

                // 最後に必要なのはプロファイルです

                // まずProfileArrの新しいアレイを作る
                profileAppend1 = new CurveArrArray();
                profileAppend2 = new CurveArrArray();

                // 戻り値にアクセスするために宣言したクラス
                profile1 = new Profile();


                // Branch壁厚を計算します

                retVal = m_diameterBranch / 2.0D - m_faceThickness;

                // Profilesを作成 - 押出しを作成する前に必要です

                // 単位変換クラス
                oUnit = new Unit();

                // OByよりも小さい直径を防ぐため記入
                baseRadius = oUnit.mmTofeet(1);

                // The clamps write back into the fields, so a diameter raised to the minimum stays
                // raised for later calls on this instance. retVal was computed above from the
                // unclamped branch diameter; e.g. diameter 0.5 and thickness 0.05 give 0.25 − 0.05
                // = 0.2.
                if(m_diameterBranch < baseRadius)
                {
                    m_diameterBranch = baseRadius;
                }

                if(m_diameterMain < baseRadius)
                {
                    m_diameterMain = baseRadius;
                }

                // A wall thickness at or above the outer radius would leave retVal zero or
                // negative, so it is raised to the minimum radius instead.
                if(retVal < baseRadius)
                {
                    retVal = baseRadius;
                }

                // 小さすぎるProfileRadius値のエラーを防ぐ処理
                profileAppend1.Append(profile1.CircularProfile(m_revitApp, planeBranch, (m_diameterBranch / 2.0D)));

                // profileAppend1 gets two loops on planeBranch, outer radius d/2 and inner radius
                // retVal, so the branch extrusion is a ring; profileAppend2 gets a single loop of
                // the main radius.
                profileAppend1.Append(profile1.CircularProfile(m_revitApp, planeBranch, (retVal)));

                profileAppend2.Append(profile1.CircularProfile(m_revitApp, planeMain, (m_diameterMain / 2.0)));

                // extrusionStart1 はBranchを作成する
                // extrusionLength1　Mainを作成する　

                // extrusionStart1 and extrusionLength1 で反転を考慮して +'ve / -'ve をセットアップ
                extrusionLen = m_basePointMain.DistanceTo(m_basePointBranch);

                // 双方向に延長処理します。この値はMainを作成するために使われます。

                matRad = extrusionLen * 2;

                // minimum distance pipe needs to be
                if(extrusionLen < (2.0D * baseRadius))
                {
                    // extrusionLen is the distance between the base points. matRad was doubled
                    // from that distance before this clamp and is clamped separately. E.g. a
                    // distance of 1.0 gives extrusionLen 1.0 and matRad 2.0.
                    extrusionLen = 2.0D * baseRadius;
                }

                // matRad is the half-length of the main void. eX2 is created with end offset
                // matRad and then given StartOffset −matRad, so it spans −matRad to +matRad about
                // the main plane, e.g. −2.0 to 2.0.
                if(matRad < (2.0D * baseRadius))
                {
                    matRad = 2.0D * baseRadius;
                }

                // skplBranchは「start」でoutsidematerialを指定します
                // extrusionStart1の結果としてautoで反対側になる
                Extrusion eX1 = familyCreateTools.NewExtrusion(true, profileAppend1, skplBranch, (-1.0D) * extrusionLen);

                // skplMainはここで押出しを開始するためのものです
                Extrusion eX2 = familyCreateTools.NewExtrusion(false, profileAppend2, skplMain, matRad);


                // 押出しBranch　メインポイントからオフセットを考慮

                // メインポイントからBranchポイントまで
                eX2.StartOffset = -matRad;

                // extrusionは revit document アプリケーションを作成したら
                // 要素はsaveAsからcastを使い

                Autodesk.Revit.DB.Element extrus1 = m_familyDocument.GetElement(eX1.Id);

                // eX1 is the solid ring (first argument true) reaching −extrusionLen from
                // skplBranch; eX2 is a void (first argument false). Both are re-read by Id and
                // cast to CombinableElement so they can be passed to CombineElements.
                Autodesk.Revit.DB.Element extrus2 = m_familyDocument.GetElement(eX2.Id);
                


                // 結合のための新しいコレクション
                CombinableElementArray comColl = new CombinableElementArray();

                Autodesk.Revit.DB.CombinableElement ext1 = (CombinableElement)extrus1;

                Autodesk.Revit.DB.CombinableElement ext2 = (CombinableElement)extrus2;

                comColl.Append(ext1);
                comColl.Append(ext2);

                // 結合師弟くる
                m_familyDocument.CombineElements(comColl);
            }
            catch(Exception ex)
            {
                // Any failure in the steps above ends the method here: the error count rises,
                // geomErr is set to 1 and the exception text is appended to m_errorInfo.
                m_errCount++;
                geomErr = 1;

                m_errorInfo = m_errorInfo + "QMDCCCollar/Unexpected exceptions occur " +
                            "When Creating CCCollar : " + ex.ToString() + "\r\n";
            }
        }

    }
}
