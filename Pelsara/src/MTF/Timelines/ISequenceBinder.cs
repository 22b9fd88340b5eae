/*
 * Binds objects to a sequence: test in editor, prepare play, clear.
 */
namespace Pelsara.MTF.Timelines {
  public interface ISequenceBinder {
		void TestInEditor();
		void PreparePlay();
		void ClearBinding();
  }
}
