using BaseUtil.Net.Data;
using BaseUtil.Net.Unit;
using Minoza.Model.Data;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Data.Buffer
{
    // 데이터 버퍼에서 읽는 interface
    // 데이터를 Scroll하지 않는다.
    // ICScanBuffer의 row 혹은 Column 인덱스가 변경되었다고 해도, ICScanDataBufferReader의 XIndex와 YIndex는 변하지 않는다.
    // ICScanDataBufferReader는 ICScanBuffer의 스냅샷이다. ICScanDataBufferReader를 생성한 스냅샷 시점과 비교하여 변화된 데이터를 GetChangedData를 호출하여 얻을 수 있다.
    public interface ICScanDataBufferReader
    {
        DataType DataType { get; }
        // 데이터버퍼 개체를 처음 만들 때 결정된다. 이 데이터는 어떤 그룹에서 나왔는지 나타낸다.
        // 그룹번호가 바뀔 수 없기 때문에, C-scan 버퍼의 인덱스(GroupNumberToItsBuffer)에 연결되어 있는 그룹넘버와 이 값이 다르면 오류상황이다.
        uint SourceGroupId { get; }

        // 3D C-scan 는 데이터 순서에 따라 XAxis, YAxis가 바뀔 수 있다.
        IReadOnlyDiscreteAxis XAxis { get; }
        IReadOnlyDiscreteAxis YAxis { get; }

        /// <summary>
        /// When true, contents may change after this snapshot, so later changes must be fetched
        /// through the dirty reader.
        /// </summary>
        bool IsScrollable { get; } // ICScanDataBufferReader의 데이터가 변화될 수 있으면 true이다.
        bool IsCompressedOnX { get; }
        bool IsCompressedOnY { get; }

        /// <summary>
        /// Indexes are fixed at snapshot time and do not follow later buffer scrolling.
        /// </summary>
        ICScanData Read(int xIndex, int yIndex);
        ICScanData Read(BufferIndex index);

        /// <summary>
        /// Both first and last bounds are passed explicitly for each axis.
        /// </summary>
        IEnumerable<ITwoDimensionalPositionedCScanData> ReadRange(int firstX, int lastX, int firstY, int lastY);
        IEnumerable<ITwoDimensionalPositionedCScanData> ReadRange(BufferIndex firstCorner, BufferIndex lastCorner);
        IEnumerable<ITwoDimensionalPositionedCScanData> ReadRange(IEnumerable<BufferIndex> indexes);

        IEnumerable<ITwoDimensionalPositionedCScanData> ReadAll();
    }

    /// <summary>
    /// One C-scan value with its cell indexes and its physical positions in the units of each axis.
    /// </summary>
    public interface ITwoDimensionalPositionedCScanData
    {
        ICScanData Data { get; }
        UnitType XUnit { get; }
        UnitType YUnit { get; }
        double XPosition { get; }
        double YPosition { get; }
        int IndexOnXAxis { get; }
        int IndexOnYAxis { get; }
    }
}
