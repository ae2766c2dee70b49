/* The part of SampleBsw that only the TSM SampleBoard/Gcc needs. */
#include "Sample_Lib.h"

void SampleBoard_Init(void)
{
}
