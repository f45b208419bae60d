using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;

namespace SDK10kWrapper
{
    /// <summary>
    /// Thin wrapper over a list of camera boxes. There is no duplicate check, so the same box can
    /// be added twice.
    /// </summary>
    internal class CameraCollection : System.Collections.IEnumerable
    {
        private List<CameraBox> iList;

        public CameraCollection()
        {
            iList = new List<CameraBox>();
        }

        public void Add(CameraBox cambox)
        {
            // Every box must share the first box's ParentForm. A box with a different form is
            // silently dropped, and the first box added sets the rule.
            if (iList.Count > 0)
                if (cambox.ParentForm != iList[0].ParentForm) return;

            iList.Add(cambox);
        }

        public void Remove(CameraBox cambox)
        {
            iList.Remove(cambox);
        }

        public void Clear()
        {
            iList.Clear();
        }

        public int Count
        {
            get { return iList.Count; }
        }

        public CameraBox this[int index]
        {
            get { return iList[index]; }
            set { iList[index] = value; }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return iList.GetEnumerator();
        }

        #region General Wrapper Functions
        public void PlayAll()
        {

        }

        public void PauseAll()
        {

        }

        public void StopAll()
        {

        }

        public void CaptureAll()
        {

        }

        public void ChangeModeAll(CameraMode mode)
        {

        }

        public void ConnectAll()
        {

        }
        public void DisconnectAll()
        {

        }
        public void StartRecordAll()
        {

        }
        public void StartRecordAll(string folderPath)
        {

        }
        #endregion

    }

}
