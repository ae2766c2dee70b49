#include "Sample_Lib.h"

void SampleLib_Count(uint16 *counter)
{
    (*counter)++;
}
