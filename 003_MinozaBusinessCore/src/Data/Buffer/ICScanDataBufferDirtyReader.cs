using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Data.Buffer
{
    /// <summary>
    /// dirty는 Read를 처음 요청한 Table에서만 읽을 수 있다. 그 Dirty는 Table에서만 불 필요한 매개변수와 다른 Table에서 Read하는 시점이 달라 추가하였음. 2019-03-31
    /// </summary>
    public interface ICScanDataBufferDirtyReader
    {
        /// <summary>
        /// Snapshot taken when this dirty reader was created.
        /// </summary>
        ICScanDataBufferReader Reader { get; }

        bool IsDirty { get; } // 버퍼 내 데이터가 변경되면 Dirty 상태가 된다. Reader와는 관계없이 처음 Changed된 Reader 생성시점에 모두 적용함
        /// <summary>
        /// Counts scroll events, so one scroll that adds several slices still adds only one.
        /// </summary>
        int ScrolledAmount { get; } // Dirty 상태 이후 버퍼가 Scroll된 횟수("추가될" 데이터 조각의 횟수가 아님에 주의할 것)
                                    // 최초에 Reader가 생성되면 0이고, 버퍼 내 데이터가 변경되면 1이상이 되며, 스냅샷을 얻거나 ClearDirty가 호출되면 0으로 초기화된다.

        // Dirty 상태일 때만 data를 반환한다. 각 ICScanDataBufferReader object는 한 번 반환한다. (재호출하면 empty를 반환)
        // 아직 반환안했으면 버퍼의 Pointer가 가리키는 Changed 영역의 index의 데이터들을 반환.
        // 이후 버퍼 내 인덱스가 변경될 때까지 empty sequence를 반환. 버퍼 내 인덱스가 변경되면 버퍼의 포인터가 다시 설정된다.
        //   각각 ICScanDataBufferReader -> 동 IDirtyData의 Reader가 됨
        IEnumerable<ITwoDimensionalPositionedCScanData> GetChangedData();

        // Dirty를 제거한다.
        // 이를 호출하면 GetChangedData는 버퍼 내 인덱스가 변경될 때까지 empty sequence를 반환한다.
        // 버퍼 내 인덱스가 변경되면 그때의 인덱스와 Read 가능한 범위로 버퍼 포인터가 초기화 된다.
        void ClearDirty();
    }
}
